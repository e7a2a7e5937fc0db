using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;

namespace Lordaren.InfraElevage.MajIC.Messaging.Elements;

/// <summary>
/// Création d'un élément par l'utilisateur connecté.
/// </summary>
public sealed record CreateElementCommand(ElementCreateRequest Data, UserId? UserId) : IAppCommand<ElementResponse>;
