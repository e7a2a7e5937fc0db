using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository (lecture seule) des vues élaborées des jobs.
/// </summary>
public interface IJobViewsRepository
{
    /// <summary>
    /// Vue du job donné, ou null s'il n'existe pas.
    /// </summary>
    Task<JobView?> GetByIdAsync(JobId id, CancellationToken cancellationToken = default);
}
