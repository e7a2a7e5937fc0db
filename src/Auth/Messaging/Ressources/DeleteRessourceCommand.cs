using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Ressources;

/// <summary>
/// Commande de suppression d'une ressource.
/// </summary>
public sealed record DeleteRessourceCommand(RessourceId Id) : IAppCommand;
