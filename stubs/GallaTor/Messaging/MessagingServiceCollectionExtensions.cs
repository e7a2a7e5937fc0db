// Remplacement écrit à partir des appelants : enregistrement du messager et des handlers d'un assembly.
using System.Reflection;
using GallaTor.Messaging.Abstractions;
using Microsoft.Extensions.DependencyInjection;

namespace GallaTor.Messaging;

/// <summary>
/// Enregistrement du messager et des handlers.
/// </summary>
public static class MessagingServiceCollectionExtensions
{
    private static readonly Type[] HandlerTypes =
        [typeof(IAppCommandHandler<>), typeof(IAppCommandHandler<,>), typeof(IAppQueryHandler<,>), typeof(IAppFileQueryHandler<>)];

    /// <summary>
    /// Enregistre le messager et chaque handler des assemblies données.
    /// </summary>
    public static IServiceCollection AddAppMessaging(this IServiceCollection services, params Assembly[] assemblies)
    {
        services.AddScoped<IAppMessenger, AppMessenger>();
        foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => t is { IsClass: true, IsAbstract: false }))
        {
            foreach (var contract in type.GetInterfaces().Where(i => i.IsGenericType && HandlerTypes.Contains(i.GetGenericTypeDefinition())))
                services.AddScoped(contract, type);
        }
        return services;
    }
}
