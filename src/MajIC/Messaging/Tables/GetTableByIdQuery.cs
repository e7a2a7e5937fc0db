using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Tables;

/// <summary>
/// Lecture d'une table par son identifiant.
/// </summary>
public sealed record GetTableByIdQuery(TableId TableId) : IAppQuery<TableResponse>;
