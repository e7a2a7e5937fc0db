namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Mode de rechargement d'un élément.
/// </summary>
public enum ModeRechargement
{
    Aucun = 0,
    Complet = 1,
    Partiel = 2
}
