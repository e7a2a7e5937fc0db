using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Permissions;

/// <summary>
/// Query de récupération d'un jeu de permissions par son identifiant.
/// </summary>
public sealed record GetPermissionByIdQuery(PermissionId Id) : IAppQuery<PermissionResponse>;
