namespace Lordaren.InfraElevage.Process.StrongIds;

/// <summary>
/// Identifiant fort d'un type de job.
/// </summary>
public sealed record JobTypeId(int Value);
