// Remplacement écrit à partir des appelants : rôle renvoyé.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Rôle renvoyé par l'API.
/// </summary>
public sealed record RoleResponse
{
    public int Id { get; init; }
    public int ApplicationId { get; init; }
    public string Code { get; init; } = string.Empty;
    public string? Description { get; init; }
}
