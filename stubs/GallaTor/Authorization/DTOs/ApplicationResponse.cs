// Remplacement écrit à partir des appelants : application renvoyée.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Application renvoyée par l'API.
/// </summary>
public sealed record ApplicationResponse
{
    public int Id { get; init; }
    public string Nom { get; init; } = string.Empty;
    public string Code { get; init; } = string.Empty;
}
