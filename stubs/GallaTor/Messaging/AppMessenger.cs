// Remplacement écrit à partir des appelants : le handler de chaque message est résolu dans le conteneur.
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Microsoft.Extensions.DependencyInjection;

namespace GallaTor.Messaging;

/// <summary>
/// Messager qui résout le handler de chaque message dans le conteneur d'injection.
/// </summary>
public sealed class AppMessenger(IServiceProvider serviceProvider) : IAppMessenger
{
    public Task<AppResult> SendAsync(IAppCommand command, CancellationToken cancellationToken = default) =>
        HandleAsync<AppResult>(typeof(IAppCommandHandler<>).MakeGenericType(command.GetType()), command, cancellationToken);

    public Task<AppResult<T>> SendAsync<T>(IAppCommand<T> command, CancellationToken cancellationToken = default) =>
        HandleAsync<AppResult<T>>(typeof(IAppCommandHandler<,>).MakeGenericType(command.GetType(), typeof(T)), command, cancellationToken);

    public Task<AppResult<T>> SendAsync<T>(IAppQuery<T> query, CancellationToken cancellationToken = default) =>
        HandleAsync<AppResult<T>>(typeof(IAppQueryHandler<,>).MakeGenericType(query.GetType(), typeof(T)), query, cancellationToken);

    public Task<AppFileResult> SendAsync(IAppFileQuery query, CancellationToken cancellationToken = default) =>
        HandleAsync<AppFileResult>(typeof(IAppFileQueryHandler<>).MakeGenericType(query.GetType()), query, cancellationToken);

    private Task<TResult> HandleAsync<TResult>(Type handlerType, object message, CancellationToken cancellationToken)
    {
        var handler = serviceProvider.GetRequiredService(handlerType);
        return (Task<TResult>)handlerType.GetMethod("HandleAsync")!.Invoke(handler, [message, cancellationToken])!;
    }
}
