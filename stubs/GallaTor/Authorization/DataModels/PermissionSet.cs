// Remplacement écrit à partir des appelants : droits d'un rôle sur une ressource.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Jeu de permissions d'un rôle sur une ressource.
/// </summary>
public sealed class PermissionSet : BaseDataModel<PermissionId>
{
    private PermissionSet() { }

    public RoleId RoleId { get; private set; } = default!;
    public RessourceId RessourceId { get; private set; } = default!;
    public bool Acces { get; private set; }
    public bool Visualisation { get; private set; }
    public bool Execution { get; private set; }
    public bool Ajout { get; private set; }
    public bool Modification { get; private set; }
    public bool Suppression { get; private set; }
    public bool Special { get; private set; }

    public static PermissionSet Create(RoleId roleId, RessourceId ressourceId, bool acces, bool visualisation, bool execution,
                                       bool ajout, bool modification, bool suppression, bool special)
    {
        var permission = new PermissionSet { RoleId = roleId, RessourceId = ressourceId };
        permission.Update(acces, visualisation, execution, ajout, modification, suppression, special);
        return permission;
    }

    public void Update(bool acces, bool visualisation, bool execution, bool ajout, bool modification, bool suppression, bool special) =>
        (Acces, Visualisation, Execution, Ajout, Modification, Suppression, Special) =
        (acces, visualisation, execution, ajout, modification, suppression, special);
}
