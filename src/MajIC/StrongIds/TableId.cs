namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>
/// Identifiant fort d'une table MajIC.
/// </summary>
public sealed record TableId(int Value);
