using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Roles;

/// <summary>
/// Commande de modification d'un rôle.
/// </summary>
public sealed record EditRoleCommand(RoleId Id, RoleRequest Data) : IAppCommand<RoleResponse>;
