namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Programme MajIC renvoyé par l'API.
/// </summary>
public sealed record ProgrammeResponse
{
    public string Id { get; init; } = string.Empty;
    public string? Description { get; init; }
}
