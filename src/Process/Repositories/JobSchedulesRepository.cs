using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Repository des programmations de jobs sur EF Core.
/// </summary>
public sealed class JobSchedulesRepository(DbContext context) : BaseRepository<JobSchedule, JobScheduleId>(context), IJobSchedulesRepository
{
    /// <inheritdoc />
    public async Task<IReadOnlyCollection<JobSchedule>> GetAllByActiveAsync(bool active, CancellationToken cancellationToken = default) =>
        await Set.Where(s => s.Active == active).ToListAsync(cancellationToken);
}
