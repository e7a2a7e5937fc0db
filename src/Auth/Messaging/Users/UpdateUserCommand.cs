using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Commande de modification d'un utilisateur.
/// </summary>
public sealed record UpdateUserCommand(UserId Id, UpdateUserRequest Data) : IAppCommand<UserResponse>;
