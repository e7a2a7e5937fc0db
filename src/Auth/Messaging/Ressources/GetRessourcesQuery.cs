using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Query de récupération des ressources, éventuellement d'une application.
/// </summary>
public sealed record GetRessourcesQuery(int? ApplicationId) : IAppQuery<IReadOnlyCollection<RessourceResponse>>;
