using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Messaging.Elements;

/// <summary>
/// Modification d'un élément par l'utilisateur connecté.
/// </summary>
public sealed record UpdateElementCommand(ElementId ElemId, ElementUpdateRequest Data, UserId? UserId) : IAppCommand<ElementResponse>;
