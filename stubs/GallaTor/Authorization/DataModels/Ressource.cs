// Remplacement écrit à partir des appelants : ressource d'une application.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Ressource d'une application, sur laquelle portent les jeux de permissions.
/// </summary>
public sealed class Ressource : BaseDataModel<RessourceId>
{
    private Ressource() { }

    public ApplicationId ApplicationId { get; private set; } = default!;
    public string Code { get; private set; } = string.Empty;
    public string? Libelle { get; private set; }

    public static Ressource Create(ApplicationId applicationId, string code, string? libelle) =>
        new() { ApplicationId = applicationId, Code = code, Libelle = libelle };

    public void Update(ApplicationId applicationId, string code, string? libelle) =>
        (ApplicationId, Code, Libelle) = (applicationId, code, libelle);
}
