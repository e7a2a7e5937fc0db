using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Commande de création d'une ressource.
/// </summary>
public sealed record CreateRessourceCommand(RessourceRequest Data) : IAppCommand<RessourceResponse>;
