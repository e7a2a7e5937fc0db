using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypes;

/// <summary>
/// Demande d'un type de job par son identifiant.
/// </summary>
public sealed record GetJobTypeByIdQuery(JobTypeId JobTypeId) : IAppQuery<JobTypeResponse>;
