/*
 * Applies an update request to an existing job schedule and saves it under the calling user. After
 * the user check and the load by id, the loaded schedule is changed in place through three calls
 * covering job settings, description and cron fields, and the changed object is then written with
 * UpdateGetDataModelAsync. Neither the active flag nor the job type is passed to the schedule
 * here; the active state is changed by the separate toggle command.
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

public sealed class UpdateJobScheduleCommandHandler(
    IJobSchedulesRepository jobSchedulesRepository,
    IMapper mapper
    ) : IAppCommandHandler<UpdateJobScheduleCommand, JobScheduleResponse>
{
    private readonly IJobSchedulesRepository jobSchedulesRepository = jobSchedulesRepository;
    private readonly IMapper mapper = mapper;

    public async Task<AppResultGeneric> HandleAsync(UpdateJobScheduleCommand command, CancellationToken cancellationToken)
    {
        JobScheduleUpdateRequest data = command.Data;

		var userId = command.UserId;
		if (userId is null)
		{
			return AppResult.Failure<JobScheduleResponse>(AuthErrors.User.NoUser());
		}

        JobSchedule? jobSchedule = await jobSchedulesRepository.GetByIdAsync(command.Id, cancellationToken);
        if (jobSchedule is null)
        {
            return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobSchedule.NotFound(command.Id));
        }

		// These three calls only change the in-memory schedule; the changes reach storage only
		// through the update call below.
		jobSchedule.UpdateJob(data.LogLevel,
			data.Options,
			data.MailIfSuccess,
			data.MailIfFailure);

		jobSchedule.UpdateDescription(data.Description);

		jobSchedule.UpdateCron(
			data.CronSecond,
			data.CronMinute,
			data.CronHour,
			data.CronDayOfMonth,
			data.CronMonth,
			data.CronDayOfWeek);

		// The model returned by the repository, not the locally changed one, is mapped to the
		// response; null becomes an update save error carrying the changed schedule and the id.
		JobSchedule? updated = await jobSchedulesRepository.UpdateGetDataModelAsync(jobSchedule, userId, cancellationToken);
        if (updated is null)
        {
            return AppResult.Failure<JobScheduleResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, jobSchedule, command.Id));
        }

        return AppResult.Success(mapper.Map<JobScheduleResponse>(updated));
    }
}
