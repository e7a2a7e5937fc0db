using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Commande de suppression d'un utilisateur.
/// </summary>
public sealed record DeleteUserCommand(UserId UserId) : IAppCommand;
