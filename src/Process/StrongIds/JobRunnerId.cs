namespace Lordaren.InfraElevage.Process.StrongIds;

/// <summary>
/// Identifiant fort d'un JobRunner (le service qui traite les jobs).
/// </summary>
public sealed record JobRunnerId(Guid Value);
