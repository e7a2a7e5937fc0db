using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Query de récupération d'une ressource par son identifiant.
/// </summary>
public sealed record GetRessourceByIdQuery(RessourceId Id) : IAppQuery<RessourceResponse>;
