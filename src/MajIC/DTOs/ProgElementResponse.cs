namespace Lordaren.InfraElevage.MajIC.DTOs;

/// <summary>
/// Rattachement d'un élément à un programme MajIC renvoyé par l'API.
/// </summary>
public sealed record ProgElementResponse
{
    public string ProgId { get; init; } = string.Empty;
    public int ElemId { get; init; }
}
