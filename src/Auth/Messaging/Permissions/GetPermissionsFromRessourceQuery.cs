using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Query des jeux de permissions d'une ressource.
/// </summary>
public sealed record GetPermissionsFromRessourceQuery(int Id) : IAppQuery<IReadOnlyCollection<PermissionResponse>>;
