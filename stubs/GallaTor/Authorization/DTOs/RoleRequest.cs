// Remplacement écrit à partir des appelants : données d'un rôle.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de création ou de modification d'un rôle.
/// </summary>
public sealed record RoleRequest
{
    public int ApplicationId { get; init; }
    public string Code { get; init; } = string.Empty;
    public string? Description { get; init; }
}
