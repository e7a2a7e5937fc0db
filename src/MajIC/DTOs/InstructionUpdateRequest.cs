namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de modification d'une instruction MajIC.
/// </summary>
public sealed record InstructionUpdateRequest
{
    public int DbConnexion { get; init; }
    public string SqlText { get; init; } = string.Empty;
    public int Ordre { get; init; }
    public bool AvecDepartement { get; init; }
    public string? Departement { get; init; }
    public int TimeOut { get; init; }
}
