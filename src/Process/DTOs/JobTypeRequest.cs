namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Demande de création ou de modification d'un type de job.
/// </summary>
public sealed class JobTypeRequest
{
    public int Priority { get; init; }
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
}
