/*
 * Deletes a job by id, loading it first so that a missing id gives a not-found failure rather than
 * a failed delete.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class DeleteJobCommandHandler(IJobsRepository jobsRepository) : IAppCommandHandler<DeleteJobCommand>
{
    private IJobsRepository          _jobsRepository = jobsRepository;

    public async Task<AppResult> HandleAsync(DeleteJobCommand command, CancellationToken cancellationToken)
    {
        Job? job = await _jobsRepository.GetByIdAsync(command.JobId, cancellationToken);
        if (job is null) return AppResult.Failure(ProcessErrors.Job.NotFound(command.JobId));

        // A false result from the repository becomes a save error carrying the loaded job and its
        // id. A true result is reported as plain success with no payload.
        bool deleted = await _jobsRepository.DeleteAsync(command.JobId, cancellationToken);

        if (!deleted) return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, job, command.JobId));

        return AppResult.Success();
    }
}
