namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Résultat du traitement d'un job, transmis à sa fin.
/// </summary>
public sealed class JobFinishRequest
{
    public int JobResultCode { get; init; }
    public string? ResultMessage { get; init; }
}
