using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Commande de création d'un jeu de permissions.
/// </summary>
public sealed record CreatePermissionCommand(CreatePermissionRequest Data) : IAppCommand<PermissionResponse>;
