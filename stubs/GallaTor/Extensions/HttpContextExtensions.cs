// Remplacement écrit à partir des appelants : lecture de l'utilisateur courant et de l'adresse de la requête.
using GallaTor.Domain.Authorization.StrongIds;
using Microsoft.AspNetCore.Http;

namespace GallaTor.Extensions;

/// <summary>
/// Extensions sur le contexte et la requête HTTP.
/// </summary>
public static class HttpContextExtensions
{
    /// <summary>
    /// Identifiant de l'utilisateur courant, lu dans le claim donné ; null sans claim entier.
    /// </summary>
    public static UserId? GetCurrentUserId(this HttpContext context, string claimType) =>
        int.TryParse(context.GetCurrentUserInfo(claimType), out var id) ? new UserId(id) : null;

    /// <summary>
    /// Valeur du claim donné de l'utilisateur courant.
    /// </summary>
    public static string? GetCurrentUserInfo(this HttpContext context, string claimType) =>
        context.User.FindFirst(claimType)?.Value;

    /// <summary>
    /// Adresse complète de la requête, sans la query string.
    /// </summary>
    public static string GetFullPath(this HttpRequest request) =>
        $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}";
}
