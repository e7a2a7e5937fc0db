using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.DataModels;

/// <summary>
/// Type de job, d'identifiant choisi par l'appelant.
/// </summary>
public sealed class JobType : BaseDataModel<JobTypeId>
{
    private JobType() { }

    public int Priority { get; private set; }
    public string Name { get; private set; } = string.Empty;
    public string? Description { get; private set; }

    /// <summary>
    /// Crée un type de job sous l'identifiant donné.
    /// </summary>
    public static JobType Create(JobTypeId id, int priority, string name, string? description) =>
        new() { Id = id, Priority = priority, Name = name, Description = description };
}
