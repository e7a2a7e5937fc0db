// Remplacement écrit à partir des appelants : ressource renvoyée.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Ressource renvoyée par l'API.
/// </summary>
public sealed record RessourceResponse
{
    public int Id { get; init; }
    public int ApplicationId { get; init; }
    public string Code { get; init; } = string.Empty;
    public string? Libelle { get; init; }
}
