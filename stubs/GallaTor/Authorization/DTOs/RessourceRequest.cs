// Remplacement écrit à partir des appelants : données d'une ressource.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de création ou de modification d'une ressource.
/// </summary>
public sealed record RessourceRequest
{
    public int ApplicationId { get; init; }
    public string Code { get; init; } = string.Empty;
    public string? Libelle { get; init; }
}
