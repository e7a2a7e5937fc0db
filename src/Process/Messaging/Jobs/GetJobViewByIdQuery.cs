using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Demande de la vue élaborée d'un job par son identifiant.
/// </summary>
public sealed record GetJobViewByIdQuery(JobId JobId) : IAppQuery<JobViewResponse>;
