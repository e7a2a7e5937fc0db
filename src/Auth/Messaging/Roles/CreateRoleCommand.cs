using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Roles;

/// <summary>
/// Commande de création d'un rôle.
/// </summary>
public sealed record CreateRoleCommand(RoleRequest Data) : IAppCommand<RoleResponse>;
