using GallaTor.Domain.Update.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Update.Messaging.AppVersions;

/// <summary>
/// Suppression d'une version d'application et de ses fichiers référencés.
/// </summary>
public sealed record DeleteAppVersionCommand(AppVersionId Id) : IAppCommand;
