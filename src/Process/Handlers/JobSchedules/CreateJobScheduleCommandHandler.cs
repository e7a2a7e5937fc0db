/*
 * Creates a job schedule from a request and returns it mapped to a JobScheduleResponse. The
 * handler first checks that the command carries a user, then that the referenced job type exists,
 * and only then builds the schedule with JobSchedule.Create and inserts it, passing the user id to
 * the repository. Each failed step returns a failure result instead of throwing, so no insert
 * happens unless both checks pass.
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

public sealed class CreateJobScheduleCommandHandler(
    IJobSchedulesRepository jobSchedulesRepository,
    IJobTypesRepository jobTypesRepository,
    IMapper mapper
    ) : IAppCommandHandler<CreateJobScheduleCommand, JobScheduleResponse>
{
    private readonly IJobSchedulesRepository jobSchedulesRepository = jobSchedulesRepository;
    private readonly IJobTypesRepository jobTypesRepository = jobTypesRepository;
    private readonly IMapper mapper = mapper;

    public async Task<AppResultGeneric> HandleAsync(CreateJobScheduleCommand command, CancellationToken cancellationToken)
    {
        JobScheduleCreateRequest rq = command.Data;

		// The raw job type id from the request is wrapped in the strong JobTypeId type so the same
		// value serves both for the lookup and as the schedule's reference.
		var id = command.Data.JobTypeId;
		var jtId = new Lordaren.InfraElevage.Process.StrongIds.JobTypeId(id);

		var userId = command.UserId;
		// A missing user ends the call before any repository access is made.
		if (userId is null)
		{
			return AppResult.Failure<JobScheduleResponse>(AuthErrors.User.NoUser());
		}

		var jobType = await jobTypesRepository.GetByIdAsync(jtId, cancellationToken);
		if (jobType is null)
		{
			return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobType.NotFound(jtId));
		}

        JobSchedule newJobSchedule = JobSchedule.Create(
			rq.Active,
			jtId,
			rq.LogLevel,
			rq.Options,
			rq.MailIfSuccess,
			rq.MailIfFailure,
			rq.CronSecond,
			rq.CronMinute,
			rq.CronHour,
			rq.CronDayOfMonth,
			rq.CronMonth,
			rq.CronDayOfWeek,
			rq.Description);

        // The repository returns the stored data model, or null when the insert did not produce
        // one; null is reported as an insert save error carrying the unsaved schedule.
        JobSchedule? jobSchedule = await jobSchedulesRepository.InsertGetDataModelAsync(newJobSchedule, userId, cancellationToken);
		if (jobSchedule == null)
        {
            return AppResult.Failure<JobScheduleResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newJobSchedule));
        }

        return AppResult.Success(mapper.Map<JobScheduleResponse>(jobSchedule));
    }
}
