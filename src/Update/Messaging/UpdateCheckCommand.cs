using GallaTor.Domain.Update.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging;

/// <summary>
/// Vérification de mise à jour ; <paramref name="HttpBaseUri"/> est l'adresse du module, base des adresses de téléchargement.
/// </summary>
public sealed record UpdateCheckCommand(UpdateCheckRequest Data, string HttpBaseUri) : IAppCommand<UpdateCheckResponse>;
