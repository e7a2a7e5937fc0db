// Remplacement écrit à partir des appelants : version d'une application et ses fichiers.
using System.IO.Abstractions;
using System.Security.Cryptography;
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Update.StrongIds;

namespace GallaTor.Domain.Update.DataModels;

/// <summary>
/// Version référencée d'une application, avec les fichiers de son dossier.
/// </summary>
public sealed class AppVersion : BaseDataModel<AppVersionId>
{
    private readonly List<AppFile> _files = [];

    private AppVersion() { }

    public ApplicationId ApplicationId { get; private set; } = default!;
    public string Version { get; private set; } = string.Empty;
    public bool IsRelease { get; private set; }
    public bool IsAvailable { get; private set; }
    /// <summary>
    /// Exécutable à lancer, relatif au dossier de la version.
    /// </summary>
    public string EntryPoint { get; private set; } = string.Empty;
    public IReadOnlyCollection<AppFile> Files => _files;

    /// <summary>
    /// Nouvelle version, disponible tout de suite, avec chacun des fichiers du dossier (chemin, taille, empreinte, date).
    /// </summary>
    public static AppVersion Create(Application application, string version, bool isRelease, string entryPoint,
                                    IDirectoryInfo directory, IEnumerable<IFileInfo> files)
    {
        var appVersion = new AppVersion
        {
            ApplicationId = application.Id, Version = version, IsRelease = isRelease, IsAvailable = true, EntryPoint = entryPoint
        };
        foreach (var file in files)
        {
            using var stream = file.OpenRead();
            var chemin = directory.FileSystem.Path.GetRelativePath(directory.FullName, file.DirectoryName!).Replace('\\', '/');
            appVersion._files.Add(AppFile.Create(chemin, file.Name, file.Length,
                Convert.ToHexStringLower(SHA256.HashData(stream)), file.LastWriteTime));
        }
        return appVersion;
    }

    public void MakeAvailable() => IsAvailable = true;

    public void MakeUnavailable() => IsAvailable = false;
}
