using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Programmes;

/// <summary>
/// Suppression d'un programme.
/// </summary>
public sealed record DeleteProgrammeCommand(ProgrammeId ProgId) : IAppCommand;
