using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Demande d'un job par son identifiant.
/// </summary>
public sealed record GetJobByIdQuery(JobId JobId) : IAppQuery<JobResponse>;
