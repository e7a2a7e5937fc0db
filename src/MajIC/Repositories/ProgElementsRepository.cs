/*
 * Reads and removes programme-element links through EF Core, on top of the base repository's Set,
 * Context and TrySaveChangesAsync.
 */
using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès aux rattachements des éléments aux programmes MajIC sur EF Core.
/// </summary>
public sealed class ProgElementsRepository(DbContext context) : BaseRepository<ProgElement, ProgElementId>(context), IProgElementsRepository
{
    /// <summary>
    /// Returns the elements themselves, not the links: an element is kept only when some link pairs
    /// it with progId, so a programme with no links gives an empty list.
    /// </summary>
    public async Task<IReadOnlyCollection<Element>> GetAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken) =>
        await Context.Set<Element>()
            .Where(e => Set.Any(pe => pe.ProgId == progId && pe.ElemId == e.Id))
            .ToListAsync(cancellationToken);

    public async Task<bool> DeleteAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken)
    {
        // Matching links are loaded first, then removed; with none, nothing is removed and the
        // result is whatever TrySaveChangesAsync reports.
        Set.RemoveRange(await Set.Where(pe => pe.ProgId == progId).ToListAsync(cancellationToken));
        return await TrySaveChangesAsync(cancellationToken);
    }
}
