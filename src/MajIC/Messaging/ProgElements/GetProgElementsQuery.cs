using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.ProgElements;

/// <summary>
/// Liste des éléments rattachés à un programme.
/// </summary>
public sealed record GetProgElementsQuery(ProgrammeId ProgId) : IAppQuery<IReadOnlyCollection<ElementResponse>>;
