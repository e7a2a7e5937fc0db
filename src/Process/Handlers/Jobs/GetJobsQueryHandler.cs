/*
 * Returns every job that the repository's GetAllAsync yields, mapped to a list of JobResponse
 * items.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class GetJobsQueryHandler(
    IJobsRepository jobsRepository,
    IMapper         mapper) : IAppQueryHandler<GetJobsQuery, IReadOnlyCollection<JobResponse>>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<IReadOnlyCollection<JobResponse>>> HandleAsync(GetJobsQuery query, CancellationToken cancellationToken)
    {
        // No paging or filter is applied here, and there is no failure path: an empty repository
        // still gives a success result.
        IReadOnlyCollection<Job> jobs = await _jobsRepository.GetAllAsync(cancellationToken);

        return AppResult.Success(_mapper.MapList<JobResponse>(jobs));
    }
}
