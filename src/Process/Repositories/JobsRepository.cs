using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des jobs sur EF Core.
/// </summary>
public sealed class JobsRepository(DbContext context) : BaseRepository<Job, JobId>(context), IJobsRepository
{
    /// <inheritdoc />
    public async Task<IReadOnlyCollection<Job>> GetAllFromStatusAsync(JobStatus status, DateTime from, CancellationToken cancellationToken = default) =>
        await Set.Where(j => j.Status == status && j.CreatedAt >= from).OrderBy(j => j.CreatedAt).ToListAsync(cancellationToken);

    /// <inheritdoc />
    public async Task<IReadOnlyCollection<Job>> GetAllStaleJobsAsync(JobRunnerId runnerId, CancellationToken cancellationToken = default) =>
        await Set.Where(j => j.StartRunnerId != null && j.StartRunnerId != runnerId && j.EndTime == null)
            .OrderBy(j => j.StartTime).ToListAsync(cancellationToken);
}
