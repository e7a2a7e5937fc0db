// Remplacement écrit à partir des appelants : référencement d'une version d'application.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Version à référencer : ses fichiers sont dans <c>{stockage}/{ApplicationCode}/{Version}</c>.
/// </summary>
public sealed record AppVersionRegisterRequest
{
    public string ApplicationCode { get; init; } = string.Empty;
    public string Version { get; init; } = string.Empty;
    public string EntryPoint { get; init; } = string.Empty;
}
