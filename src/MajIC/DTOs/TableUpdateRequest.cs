/*
 * Fields an update may change on a table.
 */
namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de modification d'une table MajIC.
/// </summary>
public sealed record TableUpdateRequest
{
    /// <summary>
    /// It has no ElementId, so an update cannot move a table to another element.
    /// </summary>
    public string TitreTable { get; init; } = string.Empty;
    public string? ProcDebut { get; init; }
    public string? ProcChargement { get; init; }
    public string? CondEffacement { get; init; }
    public string? NomTableLocale { get; init; }
    public string? ProcFin { get; init; }
    public int? ModeEffacement { get; init; }
    public string? BDLocale { get; init; }
}
