/*
 * Aborts a job that has not started yet and returns the saved job as a JobResponse. The job must
 * exist, must have no end time and must have no start time; only then is Abort called with the
 * caller's login and the job saved. Each refused case returns its own failure and leaves the job
 * unsaved.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<Lordaren.InfraElevage.Process.DTOs.JobResponse>;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class AbortJobCommandHandler(
    IJobsRepository jobsRepository,
    IMapper mapper
    ) : IAppCommandHandler<AbortJobCommand, JobResponse>
{
    private readonly IJobsRepository jobsRepository = jobsRepository;
    private readonly IMapper mapper = mapper;

    public async Task<AppResultGeneric> HandleAsync(AbortJobCommand command, CancellationToken cancellationToken)
    {
        Job? job = await jobsRepository.GetByIdAsync(command.JobId, cancellationToken);
        if (job is null)
        {
            return AppResult.Failure<JobResponse>(ProcessErrors.Job.NotFound(command.JobId));
        }

        // The end time is checked before the start time, so a job that has both started and
        // finished gets AlreadyFinished, while a job with a start time but no end time gets
        // ActiveJobCancellationNotImplemented.
        if (job.EndTime is not null)
        {
            return AppResult.Failure<JobResponse>(ProcessErrors.Job.AlreadyFinished(job.Id, job.EndTime.Value));
        }

        if (job.StartTime is not null)
        {
            return AppResult.Failure<JobResponse>(ProcessErrors.Job.ActiveJobCancellationNotImplemented(job.Id));
        }

        // Abort is given the login from the command; the update call below takes no user id,
        // unlike the schedule updates.
        job.Abort(command.UserLogin);

        // A null return from the update is reported as an update save error with the job and its
        // id.
        Job? updated = await jobsRepository.UpdateGetDataModelAsync(job, cancellationToken);
        if (updated is null)
        {
            return AppResult.Failure<JobResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, job, command.JobId));
        }

        return AppResult.Success(mapper.Map<JobResponse>(updated));
    }
}
