// Remplacement écrit à partir des appelants : traitement d'une query.
using GallaTor.Domain.Primitives;

namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Traitement des queries <typeparamref name="TQuery"/> renvoyant un <typeparamref name="T"/>.
/// </summary>
public interface IAppQueryHandler<in TQuery, T> where TQuery : IAppQuery<T>
{
    Task<AppResult<T>> HandleAsync(TQuery query, CancellationToken cancellationToken);
}
