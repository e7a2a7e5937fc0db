using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Roles;

/// <summary>
/// Commande de suppression d'un rôle.
/// </summary>
public sealed record DeleteRoleCommand(RoleId Id) : IAppCommand;
