/*
 * Lists the applications that have available versions, mapped to ApplicationResponse. IsRelease
 * defaults to true when it is not given, and that flag is passed to the repository. A null or
 * empty repository result is turned into a successful empty list.
 */
using System.Collections.Generic;
using System.Threading;
using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging;
using Lordaren.InfraElevage.Update.Repositories;
using System.Threading.Tasks;

namespace Lordaren.InfraElevage.Update.Handlers;

public sealed class AvailableAppsQueryHandler : IAppQueryHandler<AvailableAppsQuery, IReadOnlyCollection<ApplicationResponse>>
{
    private IAppVersionsRepository appVersionsRepository;
    private IMapper mapper;
    public AvailableAppsQueryHandler(IAppVersionsRepository appVersionsRepository, IMapper mapper)
    {
        this.appVersionsRepository = appVersionsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<IReadOnlyCollection<ApplicationResponse>>> HandleAsync(AvailableAppsQuery request, CancellationToken cancellationToken)
    {
        var isRelease = true;
        if (request.IsRelease.HasValue)
            isRelease = request.IsRelease.Value;

        var apps = await appVersionsRepository.GetAvailableAppsAsync(isRelease, cancellationToken);
        
        // Callers always get a non-null collection, and having nothing available is not an error.
        if (apps == null || apps.Count == 0)
            return AppResult.Success<ApplicationResponse>(new List<ApplicationResponse>());

        return AppResult.Success<ApplicationResponse>(mapper.MapList<ApplicationResponse>(apps));
    }
}
