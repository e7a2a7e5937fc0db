using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Demande des jobs démarrés par un autre JobRunner que celui donné et non terminés.
/// </summary>
public sealed record GetJobsStaleQuery(JobRunnerId RunnerId) : IAppQuery<IReadOnlyCollection<JobResponse>>;
