using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.DataModels;

/// <summary>
/// Type de job et l'état courant de ses jobs (lecture seule) : son dernier job et le nombre de jobs en attente.
/// </summary>
public sealed class JobTypeInfo
{
    public JobTypeId Id { get; set; } = default!;
    public int Priority { get; set; }
    public string Name { get; set; } = string.Empty;
    public string? Description { get; set; }
    public JobId? LastJobId { get; set; }
    public JobStatus? LastJobStatus { get; set; }
    public DateTime? LastJobCreatedAt { get; set; }
    public DateTime? LastJobStartTime { get; set; }
    public DateTime? LastJobEndTime { get; set; }
    public int? LastJobResultCode { get; set; }
    public int WaitingJobs { get; set; }
}
