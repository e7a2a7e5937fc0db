using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Accès aux versions d'application.
/// </summary>
public interface IAppVersionsRepository : IBaseRepository<AppVersion, AppVersionId>
{
    /// <summary>
    /// Version <paramref name="version"/> de l'application, null si elle n'est pas référencée.
    /// </summary>
    Task<AppVersion?> GetByAppAndVersionAsync(ApplicationId applicationId, string version, CancellationToken cancellationToken);

    /// <summary>
    /// Dernière version référencée et disponible de l'application (publiée si <paramref name="releaseOnly"/>), avec ses fichiers.
    /// </summary>
    Task<AppVersion?> GetLatestByAppIdAsync(ApplicationId applicationId, bool releaseOnly, CancellationToken cancellationToken);

    /// <summary>
    /// Applications ayant une version disponible (publiée si <paramref name="isRelease"/>).
    /// </summary>
    Task<IReadOnlyCollection<Application>> GetAvailableAppsAsync(bool isRelease, CancellationToken cancellationToken);
}
