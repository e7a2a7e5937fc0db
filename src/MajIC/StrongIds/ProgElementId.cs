namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>
/// Identifiant fort du rattachement d'un élément à un programme : le couple programme, élément.
/// </summary>
public sealed record ProgElementId(ProgrammeId ProgId, ElementId ElemId);
