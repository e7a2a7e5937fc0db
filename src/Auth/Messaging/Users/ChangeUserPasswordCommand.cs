using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Users;

/// <summary>
/// Commande de changement du mot de passe d'un utilisateur.
/// </summary>
public sealed record ChangeUserPasswordCommand(UserId Id, ChangePasswordRequest Data) : IAppCommand;
