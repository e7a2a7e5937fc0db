/*
 * Adds EF Core queries on application versions to the base repository: lookup by application and
 * version string, the newest available version with its files, and the applications that have at
 * least one available version.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Repository EF Core des versions d'application.
/// </summary>
public sealed class AppVersionsRepository(DbContext context) : BaseRepository<AppVersion, AppVersionId>(context), IAppVersionsRepository
{
    public Task<AppVersion?> GetByAppAndVersionAsync(ApplicationId applicationId, string version, CancellationToken cancellationToken) =>
        Set.FirstOrDefaultAsync(v => v.ApplicationId == applicationId && v.Version == version, cancellationToken);

    /// <summary>
    /// Newest means highest Id, not highest version string. With releaseOnly false, unreleased
    /// versions also qualify.
    /// </summary>
    public Task<AppVersion?> GetLatestByAppIdAsync(ApplicationId applicationId, bool releaseOnly, CancellationToken cancellationToken) =>
        Set.Include(v => v.Files)
            .Where(v => v.ApplicationId == applicationId && v.IsAvailable && (!releaseOnly || v.IsRelease))
            .OrderByDescending(v => v.Id)
            .FirstOrDefaultAsync(cancellationToken);

    /// <summary>
    /// The version check is a subquery per application, so each application appears once however
    /// many versions match.
    /// </summary>
    public async Task<IReadOnlyCollection<Application>> GetAvailableAppsAsync(bool isRelease, CancellationToken cancellationToken) =>
        await Context.Set<Application>()
            .Where(a => Set.Any(v => v.ApplicationId == a.Id && v.IsAvailable && (!isRelease || v.IsRelease)))
            .ToListAsync(cancellationToken);
}
