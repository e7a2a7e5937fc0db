namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de création ou de modification d'un programme MajIC.
/// </summary>
public sealed record ProgrammeRequest
{
    public string? Description { get; init; }
}
