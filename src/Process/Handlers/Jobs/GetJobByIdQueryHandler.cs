/*
 * Looks up one job by id and maps it to a JobResponse, returning a not-found failure carrying the
 * id when the repository returns null.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class GetJobByIdQueryHandler(
    IJobsRepository jobsRepository,
    IMapper         mapper) : IAppQueryHandler<GetJobByIdQuery, JobResponse>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<JobResponse>> HandleAsync(GetJobByIdQuery query, CancellationToken cancellationToken)
    {
        // The query's JobId is passed unchanged to the repository, and only the null case is
        // treated as an error.
        Job? job = await _jobsRepository.GetByIdAsync(query.JobId, cancellationToken);

        if (job is null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.NotFound(query.JobId));
        return AppResult.Success(_mapper.Map<JobResponse>(job));
    }
}
