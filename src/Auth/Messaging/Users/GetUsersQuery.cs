using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Query de récupération de tous les utilisateurs.
/// </summary>
public sealed record GetUsersQuery() : IAppQuery<IReadOnlyCollection<UserResponse>>;
