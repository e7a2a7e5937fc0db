/*
 * Read model of an instruction returned by the API, with the table id and connection as plain
 * ints.
 */
namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Instruction MajIC renvoyée par l'API.
/// </summary>
public sealed record InstructionResponse
{
    public int Id { get; init; }
    public int TableId { get; init; }
    public int DbConnexion { get; init; }
    public string SqlText { get; init; } = string.Empty;
    public int Ordre { get; init; }
    public bool AvecDepartement { get; init; }
    public string? Departement { get; init; }
    public int TimeOut { get; init; }
}
