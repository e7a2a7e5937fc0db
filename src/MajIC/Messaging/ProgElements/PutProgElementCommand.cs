using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.ProgElements;

/// <summary>
/// Rattachement d'un élément à un programme par l'utilisateur connecté.
/// </summary>
public sealed record PutProgElementCommand(ProgrammeId ProgId, ElementId ElemId, UserId? UserId) : IAppCommand<ProgElementResponse>;
