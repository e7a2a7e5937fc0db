// Remplacement écrit à partir des appelants : accès aux ressources sur EF Core.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux ressources ; un code est unique dans son application.
/// </summary>
public sealed class RessourceRepository(DbContext context) : BaseRepository<Ressource, RessourceId>(context), IRessourceRepository
{
    public async Task<IReadOnlyCollection<Ressource>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken) =>
        await Set.Where(r => r.ApplicationId == applicationId).ToListAsync(cancellationToken);

    /// <summary>
    /// Ressources de l'application du rôle qu'aucun jeu de permissions de ce rôle ne couvre encore.
    /// </summary>
    public async Task<IReadOnlyCollection<Ressource>> GetAllDispoForRoleAsync(Role role, CancellationToken cancellationToken) =>
        await Set.Where(r => r.ApplicationId == role.ApplicationId
                             && !Context.Set<PermissionSet>().Any(p => p.RoleId == role.Id && p.RessourceId == r.Id))
            .ToListAsync(cancellationToken);

    public Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken) =>
        Set.AnyAsync(r => r.ApplicationId == applicationId && r.Code == code, cancellationToken);

    public Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RessourceId excludedId, CancellationToken cancellationToken) =>
        Set.AnyAsync(r => r.ApplicationId == applicationId && r.Code == code && r.Id != excludedId, cancellationToken);

    public Task<bool> IsUsedAsync(RessourceId id, CancellationToken cancellationToken) => IsReferencedAsync(id, cancellationToken);
}
