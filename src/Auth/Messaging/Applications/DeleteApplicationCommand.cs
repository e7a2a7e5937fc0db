using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Applications;

/// <summary>
/// Commande de suppression d'une application.
/// </summary>
public sealed record DeleteApplicationCommand(ApplicationId ApplicationId) : IAppCommand;
