/*
 * Looks up one application version by id and maps it to AppVersionResponse. NotFound is returned
 * with the requested id when the repository gives null.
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

public sealed class GetAppVersionByIdQueryHandler(IAppVersionsRepository appVersionRepository, IMapper mapper) : IAppQueryHandler<GetAppVersionByIdQuery, AppVersionResponse>
{
    private IAppVersionsRepository appVersionRepository = appVersionRepository;
    private IMapper mapper = mapper;

    public async Task<AppResult<AppVersionResponse>> HandleAsync(GetAppVersionByIdQuery query, CancellationToken cancellationToken)
    {
        var appVersion = await appVersionRepository.GetByIdAsync(query.Id, cancellationToken);
        if (appVersion == null)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.NotFound(query.Id));

        // Mapping runs only on a found entity, so the mapper is never handed null.
        return AppResult.Success(mapper.Map<AppVersionResponse>(appVersion));
    }
}
