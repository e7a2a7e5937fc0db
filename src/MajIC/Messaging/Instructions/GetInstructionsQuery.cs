using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Instructions;

/// <summary>
/// Liste de toutes les instructions.
/// </summary>
public sealed record GetInstructionsQuery() : IAppQuery<IReadOnlyCollection<InstructionResponse>>;
