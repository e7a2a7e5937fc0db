namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Type de job et l'état courant de ses jobs.
/// </summary>
public sealed class JobTypeInfoResponse
{
    public int Id { get; init; }
    public int Priority { get; init; }
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
    public Guid? LastJobId { get; init; }
    public JobStatus? LastJobStatus { get; init; }
    public DateTime? LastJobCreatedAt { get; init; }
    public DateTime? LastJobStartTime { get; init; }
    public DateTime? LastJobEndTime { get; init; }
    public int? LastJobResultCode { get; init; }
    /// <summary>Nombre de jobs en attente.</summary>
    public int WaitingJobs { get; init; }
}
