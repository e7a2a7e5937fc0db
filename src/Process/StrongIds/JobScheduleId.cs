namespace Lordaren.InfraElevage.Process.StrongIds;

/// <summary>
/// Identifiant fort d'une programmation de job.
/// </summary>
public sealed record JobScheduleId(int Value);
