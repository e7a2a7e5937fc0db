using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Instructions;

/// <summary>
/// Création d'une instruction par l'utilisateur connecté.
/// </summary>
public sealed record CreateInstructionCommand(InstructionCreateRequest Data, UserId? UserId) : IAppCommand<InstructionResponse>;
