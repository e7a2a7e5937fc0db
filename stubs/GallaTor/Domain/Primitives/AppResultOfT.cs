// Remplacement écrit à partir des appelants : résultat portant une valeur en cas de succès.
using GallaTor.Domain.Errors;

namespace GallaTor.Domain.Primitives;

/// <summary>
/// Résultat d'un traitement avec valeur.
/// </summary>
public sealed class AppResult<T> : AppResult
{
    private readonly T? _value;

    internal AppResult(T? value, Error? error) : base(error) => _value = value;

    /// <summary>
    /// Valeur du résultat ; lève une exception sur un échec.
    /// </summary>
    public T Value => IsSuccess ? _value! : throw new InvalidOperationException("Un résultat en échec n'a pas de valeur.");
}
