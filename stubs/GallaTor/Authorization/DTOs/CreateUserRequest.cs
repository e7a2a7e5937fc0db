// Remplacement écrit à partir des appelants : données d'un nouvel utilisateur.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de création d'un utilisateur, local ou de l'annuaire (AccountType "AD").
/// </summary>
public sealed record CreateUserRequest
{
    public string Login { get; init; } = string.Empty;
    public string Password { get; init; } = string.Empty;
    public string? AccountType { get; init; }
    public string? Domaine { get; init; }
    public string NomCourt { get; init; } = string.Empty;
    public string? Nom { get; init; }
    public string? Prenom { get; init; }
    public string? CdOrganisme { get; init; }
    public string? AllowedOrganismes { get; init; }
    public string? Courriel { get; init; }
    public string? IdentifiantOctagri { get; init; }
    public IReadOnlyCollection<int> Roles { get; init; } = [];
}
