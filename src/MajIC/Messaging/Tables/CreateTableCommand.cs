using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Tables;

/// <summary>
/// Création d'une table par l'utilisateur connecté.
/// </summary>
public sealed record CreateTableCommand(TableCreateRequest Data, UserId? UserId) : IAppCommand<TableResponse>;
