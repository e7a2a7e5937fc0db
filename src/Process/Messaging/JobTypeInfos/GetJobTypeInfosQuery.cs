using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypeInfos;

/// <summary>
/// Demande des informations de tous les types de jobs.
/// </summary>
public sealed record GetJobTypeInfosQuery() : IAppQuery<IReadOnlyCollection<JobTypeInfoResponse>>;
