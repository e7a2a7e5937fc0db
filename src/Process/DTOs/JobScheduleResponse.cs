/*
 * Returns a stored job schedule with its Id, active flag, job options, six cron fields and
 * description, plus creation and update times.
 */
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Programmation de job renvoyée par l'API.
/// </summary>
public sealed class JobScheduleResponse
{
    public int Id { get; init; }
    public bool Active { get; init; }
    public int JobTypeId { get; init; }
    public LogLevel LogLevel { get; init; }
    public string? Options { get; init; }
    public bool MailIfSuccess { get; init; }
    public bool MailIfFailure { get; init; }
    /// <summary>
    /// Cron fields default to empty strings here, unlike the create and update requests, which
    /// default to "0" and "*".
    /// </summary>
    public string CronSecond { get; init; } = string.Empty;
    public string CronMinute { get; init; } = string.Empty;
    public string CronHour { get; init; } = string.Empty;
    public string CronDayOfMonth { get; init; } = string.Empty;
    public string CronMonth { get; init; } = string.Empty;
    public string CronDayOfWeek { get; init; } = string.Empty;
    public string? Description { get; init; }
    /// <summary>
    /// Both timestamps are nullable, so a response may carry neither a creation nor an update time.
    /// </summary>
    public DateTime? CreatedAt { get; init; }
    public DateTime? UpdatedAt { get; init; }
}
