/*
 * Deletes a job schedule by id and returns a plain success or failure result with no payload. The
 * schedule is loaded first so that an unknown id gives a not-found error, and the loaded schedule
 * is then passed into the save error if the delete reports failure.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.JobSchedules;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using AppResult = GallaTor.Domain.Primitives.AppResult;

namespace Lordaren.InfraElevage.Process.Handlers.JobSchedules;

public sealed class DeleteJobScheduleCommandHandler(
    IJobSchedulesRepository jobSchedulesRepository
    ) : IAppCommandHandler<DeleteJobScheduleCommand>
{
    private readonly IJobSchedulesRepository jobSchedulesRepository = jobSchedulesRepository;

    public async Task<AppResult> HandleAsync(DeleteJobScheduleCommand command, CancellationToken cancellationToken)
    {
        JobSchedule? jobSchedule = await jobSchedulesRepository.GetByIdAsync(command.Id, cancellationToken);
        if (jobSchedule is null)
        {
            return AppResult.Failure(ProcessErrors.JobSchedule.NotFound(command.Id));
        }

        // DeleteAsync reports its outcome as a boolean; false becomes a delete save error that
        // includes both the loaded schedule and the id.
        var success = await jobSchedulesRepository.DeleteAsync(command.Id, cancellationToken);
        if (!success)
        {
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, jobSchedule, command.Id));
        }

        return AppResult.Success();
    }
}
