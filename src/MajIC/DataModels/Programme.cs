using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Programme MajIC, identifié par le code que l'appelant lui donne.
/// </summary>
public sealed class Programme : BaseDataModel<ProgrammeId>
{
    private Programme() { }

    public string? Description { get; private set; }

    public static Programme Create(ProgrammeId id, string? description) => new() { Id = id, Description = description };

    public void Update(string? description) => Description = description;
}
