using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DataModels;

/// <summary>
/// Vue élaborée d'un job (lecture seule) : le job, le nom de son type et le login de son créateur.
/// </summary>
public sealed class JobView
{
    public JobId Id { get; set; } = default!;
    public JobTypeId JobTypeId { get; set; } = default!;
    public string? JobTypeName { get; set; }
    public UserId UserId { get; set; } = default!;
    public string? UserLogin { get; set; }
    public LogLevel LogLevel { get; set; }
    public string? Options { get; set; }
    public bool MailIfSuccess { get; set; }
    public bool MailIfFailure { get; set; }
    public JobStatus Status { get; set; }
    public DateTime? CreatedAt { get; set; }
    public JobRunnerId? StartRunnerId { get; set; }
    public DateTime? StartTime { get; set; }
    public DateTime? EndTime { get; set; }
    public int? JobResultCode { get; set; }
    public string? ResultMessage { get; set; }
    public string? AbortedBy { get; set; }
}
