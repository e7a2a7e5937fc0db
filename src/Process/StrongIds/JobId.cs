namespace Lordaren.InfraElevage.Process.StrongIds;

/// <summary>
/// Identifiant fort d'un job.
/// </summary>
public sealed record JobId(Guid Value);
