using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.DataModels;

/// <summary>
/// Job à traiter par un JobRunner : en attente, démarré, terminé ou abandonné.
/// </summary>
public sealed class Job : BaseDataModel<JobId>
{
    private Job() { }

    public JobTypeId JobTypeId { get; private set; } = default!;
    /// <summary>Utilisateur qui a créé le job.</summary>
    public UserId UserId { get; private set; } = default!;
    public LogLevel LogLevel { get; private set; }
    public string? Options { get; private set; }
    public bool MailIfSuccess { get; private set; }
    public bool MailIfFailure { get; private set; }
    public JobStatus Status { get; private set; }
    public JobRunnerId? StartRunnerId { get; private set; }
    public DateTime? StartTime { get; private set; }
    public DateTime? EndTime { get; private set; }
    public int? JobResultCode { get; private set; }
    public string? ResultMessage { get; private set; }
    /// <summary>Login de l'utilisateur qui a abandonné le job.</summary>
    public string? AbortedBy { get; private set; }

    /// <summary>
    /// Crée un job en attente.
    /// </summary>
    public static Job Create(JobTypeId jobTypeId, UserId userId, LogLevel logLevel, string? options, bool mailIfSuccess, bool mailIfFailure) =>
        new()
        {
            Id = new JobId(Guid.NewGuid()),
            JobTypeId = jobTypeId,
            UserId = userId,
            LogLevel = logLevel,
            Options = options,
            MailIfSuccess = mailIfSuccess,
            MailIfFailure = mailIfFailure,
            Status = JobStatus.Waiting
        };

    /// <summary>
    /// Marque le job démarré par le JobRunner donné.
    /// </summary>
    public void Start(JobRunnerId runnerId)
    {
        StartRunnerId = runnerId;
        StartTime = DateTime.Now;
        Status = JobStatus.Started;
    }

    /// <summary>
    /// Marque le job terminé avec son résultat.
    /// </summary>
    public void Finish(int resultCode, string? resultMessage)
    {
        JobResultCode = resultCode;
        ResultMessage = resultMessage;
        EndTime = DateTime.Now;
        Status = JobStatus.Finished;
    }

    /// <summary>
    /// Abandonne le job : il est clos (heures de prise en charge et de fin posées) et ne peut plus démarrer.
    /// </summary>
    public void Abort(string? userLogin)
    {
        AbortedBy = userLogin;
        StartTime = EndTime = DateTime.Now;
        Status = JobStatus.Aborted;
    }
}
