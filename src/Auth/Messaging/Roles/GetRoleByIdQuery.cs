using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Roles;

/// <summary>
/// Query de récupération d'un rôle par son identifiant.
/// </summary>
public sealed record GetRoleByIdQuery(RoleId Id) : IAppQuery<RoleResponse>;
