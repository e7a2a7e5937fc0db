using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Roles;

/// <summary>
/// Query de récupération des rôles, éventuellement d'une application.
/// </summary>
public sealed record GetRolesQuery(int? ApplicationId) : IAppQuery<IReadOnlyCollection<RoleResponse>>;
