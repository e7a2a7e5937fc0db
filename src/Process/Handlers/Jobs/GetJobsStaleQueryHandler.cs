/*
 * Returns the jobs the repository reports as stale for the query's RunnerId, mapped to JobResponse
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

public sealed class GetJobsStaleQueryHandler(
    IJobsRepository jobsRepository,
    IMapper         mapper) : IAppQueryHandler<GetJobsStaleQuery, IReadOnlyCollection<JobResponse>>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<IReadOnlyCollection<JobResponse>>> HandleAsync(GetJobsStaleQuery query, CancellationToken cancellationToken)
    {
        // GetAllStaleJobsAsync decides which jobs count as stale. This handler always returns
        // success, including when the collection is empty.
        IReadOnlyCollection<Job> jobs = await _jobsRepository.GetAllStaleJobsAsync(query.RunnerId, cancellationToken);

        return AppResult.Success(_mapper.MapList<JobResponse>(jobs));
    }
}
