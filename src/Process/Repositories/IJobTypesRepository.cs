using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des types de jobs.
/// </summary>
public interface IJobTypesRepository : IBaseRepository<JobType, JobTypeId>
{
    /// <summary>
    /// Indique si un job ou une programmation utilise le type de job.
    /// </summary>
    Task<bool> IsUsedAsync(JobTypeId id, CancellationToken cancellationToken = default);
}
