using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des jobs.
/// </summary>
public interface IJobsRepository : IBaseRepository<Job, JobId>
{
    /// <summary>
    /// Jobs du statut donné créés depuis la date donnée.
    /// </summary>
    Task<IReadOnlyCollection<Job>> GetAllFromStatusAsync(JobStatus status, DateTime from, CancellationToken cancellationToken = default);

    /// <summary>
    /// Jobs démarrés par un autre JobRunner que celui donné et non terminés.
    /// </summary>
    Task<IReadOnlyCollection<Job>> GetAllStaleJobsAsync(JobRunnerId runnerId, CancellationToken cancellationToken = default);
}
