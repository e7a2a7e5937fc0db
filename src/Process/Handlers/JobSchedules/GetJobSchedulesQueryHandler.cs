/*
 * Lists job schedules as response DTOs, optionally filtered by their active flag. The query's
 * nullable Active value chooses the repository call, and the resulting collection is mapped
 * element by element with MapList. There is a single return path, so the result is a success even
 * when no schedules match, giving an empty list.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.JobSchedules;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<System.Collections.Generic.IReadOnlyCollection<Lordaren.InfraElevage.Process.DTOs.JobScheduleResponse>>;

namespace Lordaren.InfraElevage.Process.Handlers.JobSchedules;

public sealed class GetJobSchedulesQueryHandler(
    IJobSchedulesRepository jobSchedulesRepository,
    IMapper mapper
    ) : IAppQueryHandler<GetJobSchedulesQuery, IReadOnlyCollection<JobScheduleResponse>>
{

    public async Task<AppResultGeneric> HandleAsync(GetJobSchedulesQuery query, CancellationToken cancellationToken)
    {
        IReadOnlyCollection<JobSchedule> jobSchedules;
        // Active set to true or false asks for only the schedules in that state; null means no
        // filter, so every schedule is returned.
        if (query.Active is not null)
		{
			jobSchedules = await jobSchedulesRepository.GetAllByActiveAsync(query.Active.Value, cancellationToken);
        }
        else
		{
	        jobSchedules = await jobSchedulesRepository.GetAllAsync(cancellationToken);
		}

        return AppResult.Success(mapper.MapList<JobScheduleResponse>(jobSchedules));
    }
}
