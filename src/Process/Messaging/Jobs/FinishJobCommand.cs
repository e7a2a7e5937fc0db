using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Fin du traitement d'un job, avec son résultat.
/// </summary>
public sealed record FinishJobCommand(JobId JobId, JobFinishRequest Data) : IAppCommand<JobResponse>;
