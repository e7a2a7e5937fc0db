// Remplacement écrit à partir des appelants : données d'un nouveau jeu de permissions.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de création d'un jeu de permissions.
/// </summary>
public sealed record CreatePermissionRequest
{
    public int RoleId { get; init; }
    public int RessourceId { get; init; }
    public bool Acces { get; init; }
    public bool Visualisation { get; init; }
    public bool Execution { get; init; }
    public bool Ajout { get; init; }
    public bool Modification { get; init; }
    public bool Suppression { get; init; }
    public bool Special { get; init; }
}
