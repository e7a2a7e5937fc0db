/*
 * Read model of an element returned by the API, with plain ints in place of strong ids and enums.
 */
namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Élément MajIC renvoyé par l'API.
/// </summary>
public sealed record ElementResponse
{
    public int Id { get; init; }
    /// <summary>
    /// The values 1 and 2 match Element.TypeTitre and Element.TypeElement.
    /// </summary>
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
