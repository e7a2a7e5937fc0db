/*
 * Domain model of a local table loaded by an element. Create fixes the owning element and
 * delegates every other field to UpdateParametrage, the method later edits use.
 */
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Table locale rechargée par un élément MajIC.
/// </summary>
public sealed class Table : BaseDataModel<TableId>
{
    /// <summary>
    /// The private constructor makes Create the only way to build a table.
    /// </summary>
    private Table() { }

    /// <summary>
    /// Only Create sets this, so a table stays attached to its element for life.
    /// </summary>
    public ElementId ElementId { get; private set; } = default!;
    public string TitreTable { get; private set; } = string.Empty;
    public string? ProcDebut { get; private set; }
    public string? ProcChargement { get; private set; }
    public string? CondEffacement { get; private set; }
    public string? NomTableLocale { get; private set; }
    public string? ProcFin { get; private set; }
    public ModeEffacement ModeEffacement { get; private set; }
    public string? BDLocale { get; private set; }

    public static Table Create(ElementId elementId, string titreTable, string? procDebut, string? procChargement, string? condEffacement,
        string? nomTableLocale, string? procFin, ModeEffacement modeEffacement, string? bdLocale)
    {
        var table = new Table { ElementId = elementId };
        // Creation and edits share UpdateParametrage, so both assign the eight fields identically.
        table.UpdateParametrage(titreTable, procDebut, procChargement, condEffacement, nomTableLocale, procFin, modeEffacement, bdLocale);
        return table;
    }

    /// <summary>
    /// The tuple assignment replaces all eight fields together; a null argument clears the stored
    /// value.
    /// </summary>
    public void UpdateParametrage(string titreTable, string? procDebut, string? procChargement, string? condEffacement,
        string? nomTableLocale, string? procFin, ModeEffacement modeEffacement, string? bdLocale) =>
        (TitreTable, ProcDebut, ProcChargement, CondEffacement, NomTableLocale, ProcFin, ModeEffacement, BDLocale) =
        (titreTable, procDebut, procChargement, condEffacement, nomTableLocale, procFin, modeEffacement, bdLocale);
}
