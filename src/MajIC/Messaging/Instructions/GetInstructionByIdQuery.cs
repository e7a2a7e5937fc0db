using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Instructions;

/// <summary>
/// Lecture d'une instruction par son identifiant.
/// </summary>
public sealed record GetInstructionByIdQuery(InstructionId InstructionId) : IAppQuery<InstructionResponse>;
