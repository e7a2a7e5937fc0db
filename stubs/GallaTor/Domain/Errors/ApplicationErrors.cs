// Remplacement écrit à partir des appelants : erreurs techniques de l'application.
namespace GallaTor.Domain.Errors;

/// <summary>
/// Erreurs techniques de l'application.
/// </summary>
public static class ApplicationErrors
{
    /// <summary>
    /// Une exception est survenue pendant le traitement.
    /// </summary>
    public static Error ExceptionOccured(Exception ex) => Error.Failure("Application.Exception", ex.Message);
}
