// Remplacement écrit à partir des appelants : droits d'un jeu de permissions.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de modification d'un jeu de permissions.
/// </summary>
public sealed record UpdatePermissionRequest
{
    public bool Acces { get; init; }
    public bool Visualisation { get; init; }
    public bool Execution { get; init; }
    public bool Ajout { get; init; }
    public bool Modification { get; init; }
    public bool Suppression { get; init; }
    public bool Special { get; init; }
}
