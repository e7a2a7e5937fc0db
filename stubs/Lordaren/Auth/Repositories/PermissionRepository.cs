// Remplacement écrit à partir des appelants : accès aux jeux de permissions sur EF Core.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux jeux de permissions.
/// </summary>
public sealed class PermissionRepository(DbContext context) : BaseRepository<PermissionSet, PermissionId>(context), IPermissionRepository
{
    public Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken) =>
        Set.AnyAsync(p => p.RoleId == roleId && p.RessourceId == ressourceId, cancellationToken);

    public async Task<IReadOnlyCollection<PermissionSet>> GetAllByRoleAsync(RoleId roleId, CancellationToken cancellationToken) =>
        await Set.Where(p => p.RoleId == roleId).ToListAsync(cancellationToken);

    public async Task<IReadOnlyCollection<PermissionSet>> GetAllByRessourceAsync(RessourceId ressourceId, CancellationToken cancellationToken) =>
        await Set.Where(p => p.RessourceId == ressourceId).ToListAsync(cancellationToken);

    /// <summary>
    /// Jeux de permissions des rôles de l'utilisateur sur les ressources de l'application.
    /// </summary>
    public async Task<IReadOnlyCollection<PermissionSet>> GetAllForAppAndUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken) =>
        await Set.Where(p => Context.Set<UserRole>().Any(u => u.UserId == userId && u.RoleId == p.RoleId)
                             && Context.Set<Ressource>().Any(r => r.Id == p.RessourceId && r.ApplicationId == applicationId))
            .ToListAsync(cancellationToken);
}
