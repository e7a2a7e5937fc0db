using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.JobSchedules;

/// <summary>
/// Demande des programmations de jobs, filtrées ou non sur leur activité.
/// </summary>
public sealed record GetJobSchedulesQuery(bool? Active) : IAppQuery<IReadOnlyCollection<JobScheduleResponse>>;
