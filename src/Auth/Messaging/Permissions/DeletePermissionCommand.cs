using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Commande de suppression d'un jeu de permissions.
/// </summary>
public sealed record DeletePermissionCommand(PermissionId Id) : IAppCommand;
