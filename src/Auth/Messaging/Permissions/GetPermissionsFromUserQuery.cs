using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Query des jeux de permissions d'un utilisateur sur une application.
/// </summary>
public sealed record GetPermissionsFromUserQuery(int UserId, int AppId) : IAppQuery<IReadOnlyCollection<PermissionResponse>>;
