using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Commande de modification d'un jeu de permissions.
/// </summary>
public sealed record UpdatePermissionCommand(PermissionId Id, UpdatePermissionRequest Data) : IAppCommand<PermissionResponse>;
