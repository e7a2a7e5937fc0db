using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des programmations de jobs.
/// </summary>
public interface IJobSchedulesRepository : IBaseRepository<JobSchedule, JobScheduleId>
{
    /// <summary>
    /// Programmations actives, ou inactives.
    /// </summary>
    Task<IReadOnlyCollection<JobSchedule>> GetAllByActiveAsync(bool active, CancellationToken cancellationToken = default);
}
