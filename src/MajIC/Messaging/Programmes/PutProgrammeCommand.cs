using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Programmes;

/// <summary>
/// Création ou modification d'un programme par l'utilisateur connecté.
/// </summary>
public sealed record PutProgrammeCommand(ProgrammeId ProgId, ProgrammeRequest Data, UserId? UserId) : IAppCommand<ProgrammeResponse>;
