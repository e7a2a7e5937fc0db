using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Démarrage d'un job par un JobRunner.
/// </summary>
public sealed record StartJobCommand(JobId JobId, JobRunnerId StartRunnerId) : IAppCommand<JobResponse>;
