// Remplacement écrit à partir des appelants : envoi d'un message à son handler.
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;

namespace GallaTor.Messaging;

/// <summary>
/// Envoie les commandes et les queries à leur handler.
/// </summary>
public interface IAppMessenger
{
    Task<AppResult> SendAsync(IAppCommand command, CancellationToken cancellationToken = default);
    Task<AppResult<T>> SendAsync<T>(IAppCommand<T> command, CancellationToken cancellationToken = default);
    Task<AppResult<T>> SendAsync<T>(IAppQuery<T> query, CancellationToken cancellationToken = default);
    Task<AppFileResult> SendAsync(IAppFileQuery query, CancellationToken cancellationToken = default);
}
