using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging;

/// <summary>
/// Téléchargement du programme de mise à jour.
/// </summary>
public sealed record DownloadUpdaterQuery : IAppFileQuery;
