using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Query de récupération d'un utilisateur par son identifiant.
/// </summary>
public sealed record GetUserByIdQuery(UserId UserId) : IAppQuery<UserResponse>;
