/*
 * Looks up one application by its id and maps it to an ApplicationResponse. When the repository
 * returns null, it returns a NotFound failure carrying the requested id.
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

public sealed class GetApplicationByIdQueryHandler(IApplicationRepository applicationRepository
                                                   , IMapper mapper) : IAppQueryHandler<GetApplicationByIdQuery, ApplicationResponse>
{
    public async Task<AppResult<ApplicationResponse>> HandleAsync(GetApplicationByIdQuery query, CancellationToken cancellationToken)
    {
        Application? application = await applicationRepository.GetByIdAsync(query.ApplicationId, cancellationToken);
        if(application is null)
        {
            return AppResult.Failure<ApplicationResponse>(AuthErrors.Application.NotFound(query.ApplicationId));
        }

        // The mapper receives the loaded entity, so the response reflects what the repository
        // returned, not anything taken from the query.
        return AppResult.Success<ApplicationResponse>(mapper.Map<ApplicationResponse>(application));
    }   
}
