namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Base de données sur laquelle une instruction de rechargement s'exécute.
/// </summary>
public enum ConnexionRechargement
{
    Source = 0,
    Locale = 1
}
