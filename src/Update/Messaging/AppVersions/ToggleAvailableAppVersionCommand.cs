using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppVersions;

/// <summary>
/// Activation (<paramref name="Active"/> vrai) ou désactivation d'une version d'application.
/// </summary>
public sealed record ToggleAvailableAppVersionCommand(AppVersionId Id, bool Active, UserId? UserId) : IAppCommand<AppVersionResponse>;
