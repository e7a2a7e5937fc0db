using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Commande de création d'un utilisateur.
/// </summary>
public sealed record CreateUserCommand(CreateUserRequest Data) : IAppCommand<UserResponse>;
