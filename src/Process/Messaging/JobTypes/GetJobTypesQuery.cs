using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypes;

/// <summary>
/// Demande de tous les types de jobs.
/// </summary>
public sealed record GetJobTypesQuery() : IAppQuery<IReadOnlyCollection<JobTypeResponse>>;
