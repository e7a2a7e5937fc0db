using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Applications;

/// <summary>
/// Commande de création d'une application.
/// </summary>
public sealed record CreateApplicationCommand(ApplicationRequest Data) : IAppCommand<ApplicationResponse>;
