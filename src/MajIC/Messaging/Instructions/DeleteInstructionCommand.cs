using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Instructions;

/// <summary>
/// Suppression d'une instruction.
/// </summary>
public sealed record DeleteInstructionCommand(InstructionId InstructionId) : IAppCommand;
