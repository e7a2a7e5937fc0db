/*
 * Looks up one job schedule by id and maps it to a JobScheduleResponse. An unknown id gives a
 * not-found failure carrying the requested id; otherwise the mapped schedule is returned as
 * success. No user check is made here, unlike the create, toggle and update handlers.
 */
using GallaTor.Domain.Primitives;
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

public sealed class GetJobScheduleByIdQueryHandler(
	IJobSchedulesRepository jobSchedulesRepository,
    IMapper mapper
    ) : IAppQueryHandler<GetJobScheduleByIdQuery, JobScheduleResponse>
{
    private readonly IJobSchedulesRepository jobSchedulesRepository = jobSchedulesRepository;
    private readonly IMapper mapper = mapper;

    public async Task<AppResultGeneric> HandleAsync(GetJobScheduleByIdQuery query, CancellationToken cancellationToken)
    {
        JobSchedule? jobSchedule = await jobSchedulesRepository.GetByIdAsync(query.Id, cancellationToken);
        if (jobSchedule is null)
        {
            return AppResult.Failure<JobScheduleResponse>(ProcessErrors.JobSchedule.NotFound(query.Id));
        }

        // The response shape depends on the mapping that IMapper has configured for JobSchedule.
        return AppResult.Success(mapper.Map<JobScheduleResponse>(jobSchedule));
    }
}
