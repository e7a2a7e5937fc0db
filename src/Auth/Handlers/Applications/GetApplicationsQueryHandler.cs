/*
 * Returns every application the repository holds, mapped element by element into a read-only
 * collection of responses.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Applications;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Applications;

public sealed class GetApplicationsQueryHandler(IApplicationRepository applicationRepository
                                                , IMapper mapper) : IAppQueryHandler<GetApplicationsQuery, IReadOnlyCollection<ApplicationResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<ApplicationResponse>>> HandleAsync(GetApplicationsQuery query, CancellationToken cancellationToken)
    {
        var applications = await applicationRepository.GetAllAsync(cancellationToken);
        // There is no failure branch, so an empty repository result still produces a successful
        // AppResult. The type argument names the element type rather than the collection.
        return AppResult.Success<ApplicationResponse>(mapper.MapList<ApplicationResponse>(applications));
    }   
}
