namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// Vue élaborée d'un job : le job, le nom de son type et le login de son créateur.
/// </summary>
public sealed class JobViewResponse : JobResponse
{
    public string? JobTypeName { get; init; }
    public string? UserLogin { get; init; }
}
