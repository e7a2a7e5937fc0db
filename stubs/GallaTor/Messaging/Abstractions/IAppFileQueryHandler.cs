// Remplacement écrit à partir des appelants : traitement d'une query renvoyant un fichier.
using GallaTor.Domain.Primitives;

namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Traitement des queries <typeparamref name="TQuery"/> renvoyant un fichier.
/// </summary>
public interface IAppFileQueryHandler<in TQuery> where TQuery : IAppFileQuery
{
    Task<AppFileResult> HandleAsync(TQuery query, CancellationToken cancellationToken);
}
