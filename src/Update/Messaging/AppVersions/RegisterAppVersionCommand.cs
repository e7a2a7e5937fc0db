using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppVersions;

/// <summary>
/// Référencement d'une version d'application et de ses fichiers.
/// </summary>
public sealed record RegisterAppVersionCommand(AppVersionRegisterRequest Data, UserId? UserId) : IAppCommand<AppVersionResponse>;
