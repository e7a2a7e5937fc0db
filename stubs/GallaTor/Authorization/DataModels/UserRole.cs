// Remplacement écrit à partir des appelants : rattachement d'un utilisateur à un rôle.
using GallaTor.Domain.Authorization.StrongIds;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Rôle attribué à un utilisateur.
/// </summary>
public sealed class UserRole
{
    public UserId UserId { get; private set; } = default!;
    public RoleId RoleId { get; init; } = default!;
}
