namespace Lordaren.Apps.BackendApi;

/// <summary>
/// Paramètres du backend (section BackendApi) : stockage des mises à jour et programme de mise à jour.
/// </summary>
public sealed class BackendApiSettings
{
    public string UpdateStoragePath { get; set; } = string.Empty;
    public string UpdaterStorageFolder { get; set; } = string.Empty;
    public string UpdaterExe { get; set; } = string.Empty;
}
