using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Job renvoyé par l'API.
/// </summary>
public class JobResponse
{
    public Guid Id { get; init; }
    public int JobTypeId { get; init; }
    /// <summary>Utilisateur qui a créé le job.</summary>
    public int UserId { get; init; }
    public LogLevel LogLevel { get; init; }
    public string? Options { get; init; }
    public bool MailIfSuccess { get; init; }
    public bool MailIfFailure { get; init; }
    public JobStatus Status { get; init; }
    public DateTime? CreatedAt { get; init; }
    public Guid? StartRunnerId { get; init; }
    public DateTime? StartTime { get; init; }
    public DateTime? EndTime { get; init; }
    public int? JobResultCode { get; init; }
    public string? ResultMessage { get; init; }
    /// <summary>Login de l'utilisateur qui a abandonné le job.</summary>
    public string? AbortedBy { get; init; }
}
