/*
 * Read model of a table returned by the API.
 */
namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Table MajIC renvoyée par l'API.
/// </summary>
public sealed record TableResponse
{
    public int Id { get; init; }
    public int ElementId { get; init; }
    public string TitreTable { get; init; } = string.Empty;
    public string? ProcDebut { get; init; }
    public string? ProcChargement { get; init; }
    public string? CondEffacement { get; init; }
    public string? NomTableLocale { get; init; }
    public string? ProcFin { get; init; }
    /// <summary>
    /// Unlike the nullable mode of the create and update requests, this field is an int, so a
    /// response always carries a mode.
    /// </summary>
    public int ModeEffacement { get; init; }
    public string? BDLocale { get; init; }
}
