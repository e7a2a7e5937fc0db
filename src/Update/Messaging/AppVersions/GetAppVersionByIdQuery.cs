using GallaTor.Domain.Update.DTOs;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppVersions;

/// <summary>
/// Lecture d'une version d'application.
/// </summary>
public sealed record GetAppVersionByIdQuery(AppVersionId Id) : IAppQuery<AppVersionResponse>;
