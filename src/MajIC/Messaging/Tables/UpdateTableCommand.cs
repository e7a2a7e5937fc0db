using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Tables;

/// <summary>
/// Modification d'une table par l'utilisateur connecté.
/// </summary>
public sealed record UpdateTableCommand(TableId TableId, TableUpdateRequest Data, UserId? UserId) : IAppCommand<TableResponse>;
