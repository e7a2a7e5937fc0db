using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des tables MajIC.
/// </summary>
public interface ITablesRepository : IBaseRepository<Table, TableId>;
