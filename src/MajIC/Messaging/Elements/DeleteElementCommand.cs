using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Elements;

/// <summary>
/// Suppression d'un élément.
/// </summary>
public sealed record DeleteElementCommand(ElementId ElemId) : IAppCommand;
