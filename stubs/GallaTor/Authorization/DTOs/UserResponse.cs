// Remplacement écrit à partir des appelants : utilisateur renvoyé.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Utilisateur renvoyé par l'API, sans son mot de passe.
/// </summary>
public sealed record UserResponse
{
    public int Id { get; init; }
    public string Login { get; init; } = string.Empty;
    public string? Domaine { get; init; }
    public string NomCourt { get; init; } = string.Empty;
    public string? Nom { get; init; }
    public string? Prenom { get; init; }
    public string? CdOrganisme { get; init; }
    public string? AllowedOrganismes { get; init; }
    public string? Courriel { get; init; }
    public string? IdentifiantOctagri { get; init; }
    public string AccountType { get; init; } = string.Empty;
    public bool IsSystem { get; init; }
    public bool IsEnabled { get; init; }
    public IReadOnlyCollection<int> Roles { get; init; } = [];
}
