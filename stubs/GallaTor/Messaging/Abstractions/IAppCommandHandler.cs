// Remplacement écrit à partir des appelants : traitement d'une commande sans valeur de retour.
using GallaTor.Domain.Primitives;

namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Traitement des commandes <typeparamref name="TCommand"/>.
/// </summary>
public interface IAppCommandHandler<in TCommand> where TCommand : IAppCommand
{
    Task<AppResult> HandleAsync(TCommand command, CancellationToken cancellationToken);
}
