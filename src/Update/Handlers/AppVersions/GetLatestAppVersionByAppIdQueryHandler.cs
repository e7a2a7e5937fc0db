/*
 * Returns the newest version of an application, mapped to AppVersionResponse. The caller can ask
 * the repository to limit the search to release versions.
 */
using System.Threading;
using System.Threading.Tasks;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging.AppVersions;
using Lordaren.InfraElevage.Update.Repositories;

namespace Lordaren.InfraElevage.Update.Handlers.AppVersions;

public sealed class GetLatestAppVersionByAppIdQueryHandler(IAppVersionsRepository appVersionRepository, IMapper mapper) : IAppQueryHandler<GetLatestAppVersionByAppIdQuery, AppVersionResponse>
{
    private IAppVersionsRepository appVersionRepository = appVersionRepository;
    private IMapper mapper = mapper;

    public async Task<AppResult<AppVersionResponse>> HandleAsync(GetLatestAppVersionByAppIdQuery query, CancellationToken cancellationToken)
    {
        var releaseOnly = false;
        // An absent ReleaseOnly counts as false here. This is the opposite of the available-apps
        // handler, which defaults its release flag to true.
        if (query.ReleaseOnly.HasValue)
            releaseOnly = query.ReleaseOnly.Value;
        
        var appVersion = await appVersionRepository.GetLatestByAppIdAsync(query.ApplicationId, releaseOnly, cancellationToken);
        // The error records the application id and the release flag that was actually used, after
        // the default was applied.
        if (appVersion == null)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.NoVersionFound(query.ApplicationId, releaseOnly));

        return AppResult.Success(mapper.Map<AppVersionResponse>(appVersion));
    }
}
