using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Commande d'activation ou de désactivation d'un utilisateur.
/// </summary>
public sealed record EnableUserCommand(UserId Id, bool IsEnabled = true) : IAppCommand<UserResponse>;
