// Remplacement écrit à partir des appelants : données d'un utilisateur.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de modification d'un utilisateur.
/// </summary>
public sealed record UpdateUserRequest
{
    public string NomCourt { get; init; } = string.Empty;
    public string? Nom { get; init; }
    public string? Prenom { get; init; }
    public string? CdOrganisme { get; init; }
    public string? AllowedOrganismes { get; init; }
    public string? Courriel { get; init; }
    public string? IdentifiantOctagri { get; init; }
    public IReadOnlyCollection<int> Roles { get; init; } = [];
}
