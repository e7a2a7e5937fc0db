/*
 * Returns all job types mapped to JobTypeResponse objects. The whole collection is read in one
 * repository call with no filter or paging, and the handler has a single return path, so the
 * result is a success even when no job types exist, giving an empty list.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.JobTypes;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<System.Collections.Generic.IReadOnlyCollection<Lordaren.InfraElevage.Process.DTOs.JobTypeResponse>>;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypes;

public sealed class GetJobTypesQueryHandler(
    IJobTypesRepository jobTypesRepository,
    IMapper mapper
	) :
    IAppQueryHandler<GetJobTypesQuery, IReadOnlyCollection<JobTypeResponse>>
{

    public async Task<AppResultGeneric> HandleAsync(GetJobTypesQuery query, CancellationToken cancellationToken)
    {

		IReadOnlyCollection<JobType> jobTypes = await jobTypesRepository.GetAllAsync(cancellationToken);

        return AppResult.Success(mapper.MapList<JobTypeResponse>(jobTypes));
    }
}
