using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Demande de tous les jobs.
/// </summary>
public sealed record GetJobsQuery() : IAppQuery<IReadOnlyCollection<JobResponse>>;
