namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>
/// Identifiant fort d'un programme MajIC.
/// </summary>
public sealed record ProgrammeId(string Value);
