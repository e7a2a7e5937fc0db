// Remplacement écrit à partir des appelants : version d'application renvoyée.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Version d'application renvoyée par l'API.
/// </summary>
public sealed record AppVersionResponse
{
    public int Id { get; init; }
    public int ApplicationId { get; init; }
    public string Version { get; init; } = string.Empty;
    public string EntryPoint { get; init; } = string.Empty;
    public bool IsRelease { get; init; }
    public bool IsAvailable { get; init; }
}
