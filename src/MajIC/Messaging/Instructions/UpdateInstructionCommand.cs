using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Instructions;

/// <summary>
/// Modification d'une instruction par l'utilisateur connecté.
/// </summary>
public sealed record UpdateInstructionCommand(InstructionId InstructionId, InstructionUpdateRequest Data, UserId? UserId) : IAppCommand<InstructionResponse>;
