// Remplacement écrit à partir des appelants : liste des fichiers d'un dossier.
using System.IO.Abstractions;

namespace GallaTor.Extensions;

/// <summary>
/// Extensions sur les dossiers.
/// </summary>
public static class DirectoryInfoExtensions
{
    /// <summary>
    /// Fichiers du dossier qui répondent au motif, dans ses sous-dossiers selon <paramref name="option"/>.
    /// </summary>
    public static IReadOnlyCollection<IFileInfo> ListFiles(this IDirectoryInfo directory, string pattern, SearchOption option) =>
        directory.EnumerateFiles(pattern, option).ToList();
}
