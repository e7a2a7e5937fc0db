using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Suppression d'un job.
/// </summary>
public sealed record DeleteJobCommand(JobId JobId) : IAppCommand;
