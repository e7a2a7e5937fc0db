/*
 * Marks a stored job as started by a runner. It loads the job, refuses one that already has a
 * start time, calls Start with the command's runner id, saves it, and maps the saved copy to a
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

public sealed class StartJobCommandHandler(
    IJobsRepository   jobsRepository,
    IMapper           mapper) : IAppCommandHandler<StartJobCommand, JobResponse>
{
    private IJobsRepository _jobsRepository = jobsRepository;
    private IMapper         _mapper = mapper;

    public async Task<AppResult<JobResponse>> HandleAsync(StartJobCommand command, CancellationToken cancellationToken)
    {
        Job? job = await _jobsRepository.GetByIdAsync(command.JobId, cancellationToken);
        if (job is null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.NotFound(command.JobId));
        // The AlreadyStarted error carries the existing start time, and the early return means a
        // second start request never reaches the update.
        if (job.StartTime is not null) return AppResult.Failure<JobResponse>(ProcessErrors.Job.AlreadyStarted(job.Id, job.StartTime.Value));

        job.Start(command.StartRunnerId);

        // A null result from the update becomes an update save error naming the job and its id.
        Job? updatedJob = await _jobsRepository.UpdateGetDataModelAsync(job, cancellationToken);
        if (updatedJob is null) return AppResult.Failure<JobResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, job, command.JobId));

        return AppResult.Success(_mapper.Map<JobResponse>(updatedJob));
    }
}
