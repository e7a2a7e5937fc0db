// Remplacement écrit à partir des appelants : jeu de permissions renvoyé.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Jeu de permissions renvoyé par l'API.
/// </summary>
public sealed record PermissionResponse
{
    public int Id { get; init; }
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
