using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Commande de modification d'une ressource.
/// </summary>
public sealed record UpdateRessourceCommand(RessourceId Id, RessourceRequest Data) : IAppCommand<RessourceResponse>;
