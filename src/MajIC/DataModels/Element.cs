/*
 * Domain model of an element, built only through CreateTitre or CreateElement and then changed
 * through the three Update methods. A title sets only its type, title and grid position. A full
 * element also fills the parameter fields through UpdateParametrage, the same method later edits
 * use.
 */
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Élément MajIC : un panneau de titre, ou une étape de rechargement avec ses procédures.
/// </summary>
public sealed class Element : BaseDataModel<ElementId>
{
    /// <summary>
    /// Type de panneau d'un titre.
    /// </summary>
    public const int TypeTitre = 1;

    /// <summary>
    /// Type de panneau d'un élément complet.
    /// </summary>
    public const int TypeElement = 2;

    /// <summary>
    /// The private constructor makes the two factories the only way to create an element.
    /// </summary>
    private Element() { }

    /// <summary>
    /// Only the factories set the panel type, and no method changes it afterwards.
    /// </summary>
    public int TypePanel { get; private set; }
    public string Titre { get; private set; } = string.Empty;
    public int NumColonne { get; private set; }
    public int NumLigne { get; private set; }
    public string? Description { get; private set; }
    public string? ProcDebut { get; private set; }
    public string? ProcFin { get; private set; }
    public ModeRechargement ModeRechargement { get; private set; }
    public string? BDProcDebut { get; private set; }
    public string? BDProcFin { get; private set; }

    /// <summary>
    /// A title leaves Description and the procedure fields null and ModeRechargement at its
    /// default, Aucun.
    /// </summary>
    public static Element CreateTitre(string titre, int numColonne, int numLigne) =>
        new() { TypePanel = TypeTitre, Titre = titre, NumColonne = numColonne, NumLigne = numLigne };

    public static Element CreateElement(string titre, int numColonne, int numLigne, string? description, string? procDebut,
        string? procFin, ModeRechargement modeRechargement, string? bdProcDebut, string? bdProcFin)
    {
        var element = new Element { TypePanel = TypeElement, Titre = titre, NumColonne = numColonne, NumLigne = numLigne };
        // Reusing UpdateParametrage means creation and later edits assign these six fields the
        // same way.
        element.UpdateParametrage(description, procDebut, procFin, modeRechargement, bdProcDebut, bdProcFin);
        return element;
    }

    public void UpdateTitre(string titre) => Titre = titre;

    public void UpdatePosition(int numColonne, int numLigne) => (NumColonne, NumLigne) = (numColonne, numLigne);

    /// <summary>
    /// The tuple assignment replaces all six fields together, so a null argument clears the stored
    /// value.
    /// </summary>
    public void UpdateParametrage(string? description, string? procDebut, string? procFin, ModeRechargement modeRechargement,
        string? bdProcDebut, string? bdProcFin) =>
        (Description, ProcDebut, ProcFin, ModeRechargement, BDProcDebut, BDProcFin) =
        (description, procDebut, procFin, modeRechargement, bdProcDebut, bdProcFin);
}
