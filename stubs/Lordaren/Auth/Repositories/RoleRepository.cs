// Remplacement écrit à partir des appelants : accès aux rôles sur EF Core.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux rôles ; un code est unique dans son application.
/// </summary>
public sealed class RoleRepository(DbContext context) : BaseRepository<Role, RoleId>(context), IRoleRepository
{
    public async Task<IReadOnlyCollection<Role>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken) =>
        await Set.Where(r => r.ApplicationId == applicationId).ToListAsync(cancellationToken);

    public Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken) =>
        Set.AnyAsync(r => r.ApplicationId == applicationId && r.Code == code, cancellationToken);

    public Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RoleId excludedId, CancellationToken cancellationToken) =>
        Set.AnyAsync(r => r.ApplicationId == applicationId && r.Code == code && r.Id != excludedId, cancellationToken);

    public Task<bool> IsUsedAsync(RoleId id, CancellationToken cancellationToken) => IsReferencedAsync(id, cancellationToken);
}
