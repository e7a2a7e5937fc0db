using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Query des jeux de permissions d'un rôle.
/// </summary>
public sealed record GetPermissionsFromRoleQuery(int Id) : IAppQuery<IReadOnlyCollection<PermissionResponse>>;
