namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Données de création d'un élément MajIC ; le type 1 est un panneau de titre.
/// </summary>
public sealed record ElementCreateRequest
{
    public int TypePanel { get; init; }
    public string Titre { get; init; } = string.Empty;
    public int NumColonne { get; init; }
    public int NumLigne { get; init; }
    public string? Description { get; init; }
    public string? ProcDebut { get; init; }
    public string? ProcFin { get; init; }
    public int ModeRechargement { get; init; }
    public string? BDProcDebut { get; init; }
    public string? BDProcFin { get; init; }
}
