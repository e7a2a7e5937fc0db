using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobSchedules;

/// <summary>
/// Demande d'une programmation de job par son identifiant.
/// </summary>
public sealed record GetJobScheduleByIdQuery(JobScheduleId Id) : IAppQuery<JobScheduleResponse>;
