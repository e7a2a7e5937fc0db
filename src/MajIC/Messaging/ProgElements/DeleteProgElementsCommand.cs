using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.ProgElements;

/// <summary>
/// Détachement de tous les éléments d'un programme.
/// </summary>
public sealed record DeleteProgElementsCommand(ProgrammeId ProgId) : IAppCommand;
