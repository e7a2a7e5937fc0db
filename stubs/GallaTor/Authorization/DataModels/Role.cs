// Remplacement écrit à partir des appelants : rôle d'une application.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Rôle d'une application.
/// </summary>
public sealed class Role : BaseDataModel<RoleId>
{
    private Role() { }

    public ApplicationId ApplicationId { get; private set; } = default!;
    public string Code { get; private set; } = string.Empty;
    public string? Description { get; private set; }

    public static Role Create(ApplicationId applicationId, string code, string? description) =>
        new() { ApplicationId = applicationId, Code = code, Description = description };

    public void Update(ApplicationId applicationId, string code, string? description) =>
        (ApplicationId, Code, Description) = (applicationId, code, description);
}
