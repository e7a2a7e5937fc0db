/*
 * Records the outcome of a running job. It loads the job, checks that it has started and not yet
 * finished, applies the result code and message, saves it, and returns the saved copy mapped to a
 * JobResponse.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class FinishJobCommandHandler(
    IJobsRepository   jobsRepository,
    IMapper           mapper) : IAppCommandHandler<FinishJobCommand, JobResponse>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<JobResponse>> HandleAsync(FinishJobCommand command, CancellationToken cancellationToken)
    {
        JobFinishRequest data = command.Data;

        Job? job = await _jobsRepository.GetByIdAsync(command.JobId, cancellationToken);
        if (job is null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.NotFound(command.JobId));
        // The checks run in this order, so a job with no start time reports NotStarted even if it
        // already has an end time; the AlreadyFinished error carries the existing end time.
        if (job.StartTime is null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.NotStarted(job.Id));
        if (job.EndTime is not null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.AlreadyFinished(job.Id, job.EndTime.Value));
        job.Finish(data.JobResultCode, data.ResultMessage);

        // The response is built from the model the update returns, not from the in-memory job; a
        // null return becomes an update save error.
        Job? updatedJob = await _jobsRepository.UpdateGetDataModelAsync(job, cancellationToken);
        if (updatedJob is null) return AppResult.Failure<JobResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, job, command.JobId));

        return AppResult.Success(_mapper.Map<JobResponse>(updatedJob));
    }
}
