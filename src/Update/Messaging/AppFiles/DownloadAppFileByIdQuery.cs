using GallaTor.Domain.Update.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppFiles;

/// <summary>
/// Téléchargement d'un fichier d'application.
/// </summary>
public sealed record DownloadAppFileByIdQuery(AppFileId Id) : IAppFileQuery;
