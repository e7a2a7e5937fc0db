using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Programmes;

/// <summary>
/// Lecture d'un programme par son identifiant.
/// </summary>
public sealed record GetProgrammeByIdQuery(ProgrammeId ProgId) : IAppQuery<ProgrammeResponse>;
