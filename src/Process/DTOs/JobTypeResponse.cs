namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Type de job renvoyé par l'API.
/// </summary>
public sealed class JobTypeResponse
{
    public int Id { get; init; }
    public int Priority { get; init; }
    public string Name { get; init; } = string.Empty;
    public string? Description { get; init; }
}
