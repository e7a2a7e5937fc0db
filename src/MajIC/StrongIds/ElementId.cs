namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>
/// Identifiant fort d'un élément MajIC.
/// </summary>
public sealed record ElementId(int Value);
