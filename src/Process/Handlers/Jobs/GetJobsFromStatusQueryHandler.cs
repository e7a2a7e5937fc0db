/*
 * Returns the jobs the repository selects by the query's Status and From values, mapped to
 * JobResponse items.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class GetJobsFromStatusQueryHandler(
    IJobsRepository jobsRepository,
    IMapper         mapper) : IAppQueryHandler<GetJobsFromStatusQuery, IReadOnlyCollection<JobResponse>>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<IReadOnlyCollection<JobResponse>>> HandleAsync(GetJobsFromStatusQuery query, CancellationToken cancellationToken)
    {
        // All filtering happens in the repository, and this handler adds no checks, so the result
        // is always a success, even when no job matches.
        IReadOnlyCollection<Job> jobs = await _jobsRepository.GetAllFromStatusAsync(query.Status, query.From, cancellationToken);

        return AppResult.Success(_mapper.MapList<JobResponse>(jobs));
    }
}
