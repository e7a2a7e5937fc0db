namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>
/// Identifiant fort d'une instruction MajIC.
/// </summary>
public sealed record InstructionId(int Value);
