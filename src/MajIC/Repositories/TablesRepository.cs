using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des tables MajIC sur EF Core.
/// </summary>
public sealed class TablesRepository(DbContext context) : BaseRepository<Table, TableId>(context), ITablesRepository;
