using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.ProgElements;

/// <summary>
/// Détachement d'un élément d'un programme.
/// </summary>
public sealed record DeleteProgElementCommand(ProgrammeId ProgId, ElementId ElemId) : IAppCommand;
