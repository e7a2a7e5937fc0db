namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Mode d'effacement d'une table locale avant son chargement.
/// </summary>
public enum ModeEffacement
{
    Aucun = 0,
    Total = 1,
    Conditionnel = 2
}
