using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Elements;

/// <summary>
/// Lecture d'un élément par son identifiant.
/// </summary>
public sealed record GetElementByIdQuery(ElementId ElemId) : IAppQuery<ElementResponse>;
