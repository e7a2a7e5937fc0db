/*
 * Carries the fields for creating a job schedule: the job options, an active flag, a description
 * and six cron fields, each held as a string.
 */
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Demande de création d'une programmation de job.
/// </summary>
public sealed class JobScheduleCreateRequest
{
    public bool Active { get; init; }
    public int JobTypeId { get; init; }
    public LogLevel LogLevel { get; init; }
    public string? Options { get; init; }
    public bool MailIfSuccess { get; init; }
    public bool MailIfFailure { get; init; }
    /// <summary>
    /// Unset cron fields default to second "0" and "*" elsewhere, which as six-field cron reads as
    /// second 0 of every minute.
    /// </summary>
    public string CronSecond { get; init; } = "0";
    public string CronMinute { get; init; } = "*";
    public string CronHour { get; init; } = "*";
    public string CronDayOfMonth { get; init; } = "*";
    public string CronMonth { get; init; } = "*";
    public string CronDayOfWeek { get; init; } = "*";
    public string? Description { get; init; }
}
