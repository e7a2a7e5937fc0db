// Remplacement écrit à partir des appelants : fichier d'une version d'application.
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Update.StrongIds;

namespace GallaTor.Domain.Update.DataModels;

/// <summary>
/// Fichier d'une version d'application, rangé sous <c>{stockage}/{code}/{version}/{CheminRelatif}</c>.
/// </summary>
public sealed class AppFile : BaseDataModel<AppFileId>
{
    private AppFile() { }

    public AppVersionId AppVersionId { get; private set; } = default!;
    /// <summary>
    /// Dossier du fichier relatif à celui de la version, « . » à sa racine, séparé par « / ».
    /// </summary>
    public string CheminRelatif { get; private set; } = ".";
    public string FileFullName { get; private set; } = string.Empty;
    public long Size { get; private set; }
    /// <summary>
    /// SHA-256 du contenu, en hexadécimal minuscule.
    /// </summary>
    public string Hash { get; private set; } = string.Empty;
    public DateTime DateModif { get; private set; }

    public static AppFile Create(string cheminRelatif, string fileFullName, long size, string hash, DateTime dateModif) =>
        new() { CheminRelatif = cheminRelatif, FileFullName = fileFullName, Size = size, Hash = hash, DateModif = dateModif };
}
