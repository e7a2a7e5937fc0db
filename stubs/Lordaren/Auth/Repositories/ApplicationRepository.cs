// Remplacement écrit à partir des appelants : accès aux applications sur EF Core.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux applications.
/// </summary>
public sealed class ApplicationRepository(DbContext context) : BaseRepository<Application, ApplicationId>(context), IApplicationRepository
{
    public Task<Application?> GetByCodeAsync(string code, CancellationToken cancellationToken) =>
        Set.FirstOrDefaultAsync(a => a.Code == code, cancellationToken);

    public Task<bool> CodeExistsAsync(string code, CancellationToken cancellationToken) =>
        Set.AnyAsync(a => a.Code == code, cancellationToken);

    public Task<bool> CodeExistsAsync(string code, ApplicationId excludedId, CancellationToken cancellationToken) =>
        Set.AnyAsync(a => a.Code == code && a.Id != excludedId, cancellationToken);

    public Task<bool> IsUsedAsync(ApplicationId id, CancellationToken cancellationToken) => IsReferencedAsync(id, cancellationToken);
}
