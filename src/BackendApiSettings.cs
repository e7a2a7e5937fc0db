namespace Lordaren.Apps.BackendApi;

/// <summary>
/// Paramètres du backend (section BackendApi) : stockage des mises à jour, programme de mise à jour
/// et clé du jeton de démarrage.
/// </summary>
public sealed class BackendApiSettings
{
    public string UpdateStoragePath { get; set; } = string.Empty;
    public string UpdaterStorageFolder { get; set; } = string.Empty;
    public string UpdaterExe { get; set; } = string.Empty;
    public string StartTokenKey { get; set; } = string.Empty;
}
