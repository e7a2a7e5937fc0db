/*
 * Looks up one job through the job-views repository and maps the resulting JobView to a
 * JobViewResponse, so callers get the view shape rather than the plain job.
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

public sealed class GetJobViewByIdQueryHandler(
    IJobViewsRepository jobViewsRepository,
    IMapper         mapper) : IAppQueryHandler<GetJobViewByIdQuery, JobViewResponse>
{
    private IJobViewsRepository _jobViewsRepository = jobViewsRepository;
    private IMapper             _mapper = mapper;

    public async Task<AppResult<JobViewResponse>> HandleAsync(GetJobViewByIdQuery query, CancellationToken cancellationToken)
    {
        JobView? job = await _jobViewsRepository.GetByIdAsync(query.JobId, cancellationToken);

        // A missing view reports the same Job.NotFound error used for plain jobs, keyed by the
        // query's JobId.
        if (job is null) return AppResult.Failure<JobViewResponse>(ProcessErrors.Job.NotFound(query.JobId));

        return AppResult.Success(_mapper.Map<JobViewResponse>(job));
    }
}
