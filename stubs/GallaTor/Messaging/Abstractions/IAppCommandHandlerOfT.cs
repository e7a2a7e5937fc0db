// Remplacement écrit à partir des appelants : traitement d'une commande renvoyant une valeur.
using GallaTor.Domain.Primitives;

namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Traitement des commandes <typeparamref name="TCommand"/> renvoyant un <typeparamref name="T"/>.
/// </summary>
public interface IAppCommandHandler<in TCommand, T> where TCommand : IAppCommand<T>
{
    Task<AppResult<T>> HandleAsync(TCommand command, CancellationToken cancellationToken);
}
