using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Demande des jobs d'un statut créés depuis une date.
/// </summary>
public sealed record GetJobsFromStatusQuery(JobStatus Status, DateTime From) : IAppQuery<IReadOnlyCollection<JobResponse>>;
