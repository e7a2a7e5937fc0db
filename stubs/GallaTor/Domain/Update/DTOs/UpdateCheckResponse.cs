// Remplacement écrit à partir des appelants : réponse d'une vérification de mise à jour.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Réponse d'une vérification : les fichiers à mettre à jour, l'exécutable, le jeton de démarrage chiffré et les adresses de téléchargement.
/// </summary>
public sealed record UpdateCheckResponse
{
    public bool NeedsUpdate { get; init; }
    public string ApplicationName { get; init; } = string.Empty;
    public string Version { get; init; } = string.Empty;
    public string ApplicationExe { get; init; } = string.Empty;
    public IReadOnlyCollection<UpdateFileInstructionDto>? Updates { get; init; }
    public string StartToken { get; init; } = string.Empty;
    public string UpdaterEndpoint { get; init; } = string.Empty;
    public string FilesEndpoint { get; init; } = string.Empty;
    public string UpdaterExe { get; init; } = string.Empty;
}
