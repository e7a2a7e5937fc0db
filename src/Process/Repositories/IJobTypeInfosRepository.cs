using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository (lecture seule) des informations des types de jobs.
/// </summary>
public interface IJobTypeInfosRepository
{
    /// <summary>
    /// Informations du type de job donné, ou null s'il n'existe pas.
    /// </summary>
    Task<JobTypeInfo?> GetByIdAsync(JobTypeId id, CancellationToken cancellationToken = default);

    /// <summary>
    /// Informations de tous les types de jobs.
    /// </summary>
    Task<IReadOnlyCollection<JobTypeInfo>> GetAllAsync(CancellationToken cancellationToken = default);
}
