using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Applications;

/// <summary>
/// Commande de modification d'une application.
/// </summary>
public sealed record UpdateApplicationCommand(ApplicationId Id, ApplicationRequest Data) : IAppCommand<ApplicationResponse>;
