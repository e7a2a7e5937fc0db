using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppVersions;

/// <summary>
/// Lecture de la dernière version disponible d'une application (publiée seulement si demandé).
/// </summary>
public sealed record GetLatestAppVersionByAppIdQuery(ApplicationId ApplicationId, bool? ReleaseOnly) : IAppQuery<AppVersionResponse>;
