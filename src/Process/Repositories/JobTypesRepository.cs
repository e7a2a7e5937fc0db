using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des types de jobs sur EF Core.
/// </summary>
public sealed class JobTypesRepository(DbContext context) : BaseRepository<JobType, JobTypeId>(context), IJobTypesRepository
{
    /// <inheritdoc />
    public Task<bool> IsUsedAsync(JobTypeId id, CancellationToken cancellationToken = default) =>
        IsReferencedAsync(id, cancellationToken);
}
