using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Elements;

/// <summary>
/// Liste de tous les éléments.
/// </summary>
public sealed record GetElementsQuery() : IAppQuery<IReadOnlyCollection<ElementResponse>>;
