using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypeInfos;

/// <summary>
/// Demande des informations d'un type de job.
/// </summary>
public sealed record GetJobTypeInfoByIdQuery(JobTypeId JobTypeId) : IAppQuery<JobTypeInfoResponse>;
