/*
 * Holds a cron schedule for creating jobs of one type: the settings to copy into each job (log
 * level, options, mail flags) and six cron fields. Create builds the object and then fills it
 * through UpdateJob and UpdateCron, so creation and later edits assign those fields the same way.
 * Because every setter is private, state changes only through these methods and
 * Activate/Deactivate.
 */
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DataModels;

/// <summary>
/// Programmation cron de la création des jobs d'un type.
/// </summary>
public sealed class JobSchedule : BaseDataModel<JobScheduleId>
{
    /// <summary>
    /// Private so that instances come only from Create; EF Core can still materialise rows through
    /// it.
    /// </summary>
    private JobSchedule() { }

    public bool Active { get; private set; }
    public JobTypeId JobTypeId { get; private set; } = default!;
    public LogLevel LogLevel { get; private set; }
    public string? Options { get; private set; }
    public bool MailIfSuccess { get; private set; }
    public bool MailIfFailure { get; private set; }
    /// <summary>
    /// The six cron fields start as empty strings rather than null, and Create always overwrites
    /// them. They are stored exactly as given.
    /// </summary>
    public string CronSecond { get; private set; } = string.Empty;
    public string CronMinute { get; private set; } = string.Empty;
    public string CronHour { get; private set; } = string.Empty;
    public string CronDayOfMonth { get; private set; } = string.Empty;
    public string CronMonth { get; private set; } = string.Empty;
    public string CronDayOfWeek { get; private set; } = string.Empty;
    public string? Description { get; private set; }

    /// <summary>
    /// Crée une programmation ; son identifiant est donné par la base.
    /// </summary>
    public static JobSchedule Create(bool active, JobTypeId jobTypeId, LogLevel logLevel, string? options,
        bool mailIfSuccess, bool mailIfFailure, string cronSecond, string cronMinute, string cronHour,
        string cronDayOfMonth, string cronMonth, string cronDayOfWeek, string? description)
    {
        // The job type is set only here; no method changes JobTypeId afterwards.
        JobSchedule jobSchedule = new() { Active = active, JobTypeId = jobTypeId, Description = description };
        // The two update calls touch disjoint fields, so their order does not matter.
        jobSchedule.UpdateJob(logLevel, options, mailIfSuccess, mailIfFailure);
        jobSchedule.UpdateCron(cronSecond, cronMinute, cronHour, cronDayOfMonth, cronMonth, cronDayOfWeek);
        return jobSchedule;
    }

    /// <summary>
    /// Modifie les options du job à créer.
    /// </summary>
    public void UpdateJob(LogLevel logLevel, string? options, bool mailIfSuccess, bool mailIfFailure)
    {
        LogLevel = logLevel;
        Options = options;
        MailIfSuccess = mailIfSuccess;
        MailIfFailure = mailIfFailure;
    }

    /// <summary>
    /// Modifie la description.
    /// </summary>
    public void UpdateDescription(string? description) => Description = description;

    /// <summary>
    /// Remplace les six champs cron.
    /// </summary>
    public void UpdateCron(string cronSecond, string cronMinute, string cronHour, string cronDayOfMonth, string cronMonth, string cronDayOfWeek)
    {
        // All six fields are replaced together, so a caller wanting to change one field must pass
        // the other five unchanged.
        CronSecond = cronSecond;
        CronMinute = cronMinute;
        CronHour = cronHour;
        CronDayOfMonth = cronDayOfMonth;
        CronMonth = cronMonth;
        CronDayOfWeek = cronDayOfWeek;
    }

    /// <summary>
    /// Active la programmation.
    /// </summary>
    public void Activate() => Active = true;

    /// <summary>
    /// Désactive la programmation.
    /// </summary>
    public void Deactivate() => Active = false;
}
