namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Demande de création d'un job.
/// </summary>
public sealed class JobRequest
{
    public int JobTypeId { get; init; }
    /// <summary>Niveau de log (valeur de Microsoft.Extensions.Logging.LogLevel).</summary>
    public int LogLevel { get; init; }
    public string? Options { get; init; }
    public bool MailIfSuccess { get; init; }
    public bool MailIfFailure { get; init; }
}
