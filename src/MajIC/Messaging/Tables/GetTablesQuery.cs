using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Tables;

/// <summary>
/// Liste de toutes les tables.
/// </summary>
public sealed record GetTablesQuery() : IAppQuery<IReadOnlyCollection<TableResponse>>;
