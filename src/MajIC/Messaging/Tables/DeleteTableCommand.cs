using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Tables;

/// <summary>
/// Suppression d'une table.
/// </summary>
public sealed record DeleteTableCommand(TableId TableId) : IAppCommand;
