using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Programmes;

/// <summary>
/// Liste de tous les programmes.
/// </summary>
public sealed record GetProgrammesQuery() : IAppQuery<IReadOnlyCollection<ProgrammeResponse>>;
