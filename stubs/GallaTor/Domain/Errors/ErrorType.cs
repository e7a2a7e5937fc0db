// Remplacement écrit à partir des appelants : nature d'une erreur, qui fixe le statut HTTP de la réponse.
namespace GallaTor.Domain.Errors;

/// <summary>
/// Nature d'une erreur.
/// </summary>
public enum ErrorType
{
    Failure,
    Validation,
    NotFound,
    Conflict,
    Unauthorized,
    Forbidden
}
