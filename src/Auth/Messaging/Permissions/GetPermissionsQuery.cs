using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Query de récupération de tous les jeux de permissions.
/// </summary>
public sealed record GetPermissionsQuery() : IAppQuery<IReadOnlyCollection<PermissionResponse>>;
