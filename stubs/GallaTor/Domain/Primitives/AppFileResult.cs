// Remplacement écrit à partir des appelants : résultat d'une query qui renvoie un fichier.
using GallaTor.Domain.Errors;

namespace GallaTor.Domain.Primitives;

/// <summary>
/// Résultat d'un traitement renvoyant un fichier.
/// </summary>
public sealed class AppFileResult : AppResult
{
    private AppFileResult(Error? error) : base(error) { }

    public string FilePath { get; private init; } = string.Empty;
    public string ContentType { get; private init; } = string.Empty;
    public string FileName { get; private init; } = string.Empty;
    public DateTime LastModified { get; private init; }

    public static AppFileResult Success(string filePath, string contentType, string fileName, DateTime lastModified) =>
        new(null) { FilePath = filePath, ContentType = contentType, FileName = fileName, LastModified = lastModified };

    public static new AppFileResult Failure(Error error) => new(error);
}
