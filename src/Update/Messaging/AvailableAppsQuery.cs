using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging;

/// <summary>
/// Applications ayant une version disponible (publiée, sauf <paramref name="IsRelease"/> faux).
/// </summary>
public sealed record AvailableAppsQuery(bool? IsRelease) : IAppQuery<IReadOnlyCollection<ApplicationResponse>>;
