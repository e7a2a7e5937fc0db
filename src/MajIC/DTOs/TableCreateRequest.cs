namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de création d'une table MajIC, rattachée à un élément.
/// </summary>
public sealed record TableCreateRequest
{
    public int ElementId { get; init; }
    public string TitreTable { get; init; } = string.Empty;
    public string? ProcDebut { get; init; }
    public string? ProcChargement { get; init; }
    public string? CondEffacement { get; init; }
    public string? NomTableLocale { get; init; }
    public string? ProcFin { get; init; }
    public int? ModeEffacement { get; init; }
    public string? BDLocale { get; init; }
}
