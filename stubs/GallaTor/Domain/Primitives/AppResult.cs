// Remplacement écrit à partir des appelants : résultat d'une commande ou d'une query, succès ou erreur.
using GallaTor.Domain.Errors;

namespace GallaTor.Domain.Primitives;

/// <summary>
/// Résultat d'un traitement sans valeur.
/// </summary>
public class AppResult
{
    protected AppResult(Error? error) => Error = error;

    public Error? Error { get; }
    public bool IsSuccess => Error is null;
    public bool IsFailure => !IsSuccess;

    public static AppResult Success() => new(null);
    public static AppResult<T> Success<T>(T value) => new(value, null);
    public static AppResult<IReadOnlyCollection<T>> Success<T>(IReadOnlyCollection<T> values) => new(values, null);
    public static AppResult Failure(Error error) => new(error);
    public static AppResult<T> Failure<T>(Error error) => new(default, error);
}
