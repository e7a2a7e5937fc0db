/*
 * Sets a job schedule's active flag to the state requested in the command and saves it under the
 * calling user. The user is checked first, then the schedule is loaded, then the requested state
 * is compared with the stored one. Asking for the state the schedule already has is a failure
 * rather than a silent no-op, and in that case nothing is saved. On success the model returned by
 * the repository is mapped to the response.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.JobSchedules;
using Lordaren.InfraElevage.Process.Repositories;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<Lordaren.InfraElevage.Process.DTOs.JobScheduleResponse>;

namespace Lordaren.InfraElevage.Process.Handlers.JobSchedules;

public sealed class ToggleActiveJobScheduleCommandHandler(
    IJobSchedulesRepository jobSchedulesRepository,
    IMapper mapper
    ) : IAppCommandHandler<ToggleActiveJobScheduleCommand, JobScheduleResponse>
{
    private readonly IJobSchedulesRepository jobSchedulesRepository = jobSchedulesRepository;
    private readonly IMapper mapper = mapper;

    public async Task<AppResultGeneric> HandleAsync(ToggleActiveJobScheduleCommand command, CancellationToken cancellationToken)
    {
		var userId = command.UserId;
		if (userId is null)
		{
			return AppResult.Failure<JobScheduleResponse>(AuthErrors.User.NoUser());
		}

        JobSchedule? existing = await jobSchedulesRepository.GetByIdAsync(command.Id, cancellationToken);
        if (existing is null)
        {
            return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobSchedule.NotFound(command.Id));
        }

		// Command.Active is the target state, not a flip: Active true on a schedule that is
		// already active returns IsAlreadyActive, while Active true on an inactive one calls
		// Activate and goes on to the save.
		if (command.Active)
		{
			if (existing.Active)
			{
				return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobSchedule.IsAlreadyActive(command.Id));
			}

			existing.Activate();
		}
		else
		{
			if (!existing.Active)
			{
				return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobSchedule.IsAlreadyInactive(command.Id));
			}

			existing.Deactivate();
		}

		// Reached only after Activate or Deactivate has changed the loaded schedule; a null return
		// is reported as an update save error with the id.
		JobSchedule? updated = await jobSchedulesRepository.UpdateGetDataModelAsync(existing, userId, cancellationToken);
        if (updated is null)
        {
            return AppResult.Failure<JobScheduleResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, existing, command.Id));
        }

        return AppResult.Success(mapper.Map<JobScheduleResponse>(updated));
    }
}
