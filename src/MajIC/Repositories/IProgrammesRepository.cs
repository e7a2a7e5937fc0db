using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des programmes MajIC.
/// </summary>
public interface IProgrammesRepository : IBaseRepository<Programme, ProgrammeId>;
