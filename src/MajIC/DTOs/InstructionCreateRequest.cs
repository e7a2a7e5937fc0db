namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de création d'une instruction MajIC, rattachée à une table.
/// </summary>
public sealed record InstructionCreateRequest
{
    public int TableId { get; init; }
    public int DbConnexion { get; init; }
    public string SqlText { get; init; } = string.Empty;
    public int Ordre { get; init; }
    public bool AvecDepartement { get; init; }
    public string? Departement { get; init; }
    public int TimeOut { get; init; }
}
