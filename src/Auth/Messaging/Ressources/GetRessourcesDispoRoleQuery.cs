using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Query des ressources qui peuvent encore être affectées à un rôle.
/// </summary>
public sealed record GetRessourcesDispoRoleQuery(RoleId RoleId) : IAppQuery<IReadOnlyCollection<RessourceResponse>>;
