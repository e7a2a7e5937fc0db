using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès aux rattachements des éléments aux programmes MajIC.
/// </summary>
public interface IProgElementsRepository : IBaseRepository<ProgElement, ProgElementId>
{
    /// <summary>
    /// Éléments rattachés au programme.
    /// </summary>
    Task<IReadOnlyCollection<Element>> GetAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken);

    /// <summary>
    /// Détache tous les éléments du programme ; vrai aussi quand aucun n'y était rattaché.
    /// </summary>
    Task<bool> DeleteAllByProgrammeAsync(ProgrammeId progId, CancellationToken cancellationToken);
}
