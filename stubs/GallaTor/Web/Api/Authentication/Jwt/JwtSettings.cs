// Remplacement écrit à partir des appelants : paramètres des jetons JWT (section Jwt).
namespace GallaTor.Web.Api.Authentication.Jwt;

/// <summary>
/// Paramètres des jetons JWT.
/// </summary>
public sealed class JwtSettings
{
    public string Key { get; set; } = string.Empty;
    public string Issuer { get; set; } = string.Empty;
    public string Audience { get; set; } = string.Empty;
    public int ExpirationMinutes { get; set; } = 60;
}
