// Remplacement écrit à partir des appelants : utilisateur, local ou de l'annuaire (AD).
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Utilisateur ; son mot de passe n'est conservé que haché.
/// </summary>
public sealed class User : BaseDataModel<UserId>
{
    private readonly List<UserRole> _userRoles = [];

    private User() { }

    public string Login { get; private set; } = string.Empty;
    public string? Domaine { get; private set; }
    public string NomCourt { get; private set; } = string.Empty;
    public string? Nom { get; private set; }
    public string? Prenom { get; private set; }
    public string? CdOrganisme { get; private set; }
    public string? AllowedOrganismes { get; private set; }
    public string? Courriel { get; private set; }
    public string? IdentifiantOctagri { get; private set; }
    public string AccountType { get; private set; } = "LOCAL";
    public bool IsSystem { get; private set; }
    public bool IsEnabled { get; private set; } = true;
    public string? PasswordHash { get; internal set; }
    public IReadOnlyCollection<UserRole> UserRoles => _userRoles;
    public IReadOnlyCollection<RoleId> Roles => _userRoles.Select(r => r.RoleId).ToList();

    public static User Create(string login, string nomCourt, string? nom, string? prenom, string? cdOrganisme,
                              string? allowedOrganismes, string? courriel, string? identifiantOctagri)
    {
        var user = new User { Login = login };
        user.Update(nomCourt, nom, prenom, cdOrganisme, allowedOrganismes, courriel, identifiantOctagri, []);
        return user;
    }

    public static User CreateFromAD(string login, string? domaine, string nomCourt, string? nom, string? prenom, string? cdOrganisme,
                                    string? allowedOrganismes, string? courriel, string? identifiantOctagri)
    {
        var user = Create(login, nomCourt, nom, prenom, cdOrganisme, allowedOrganismes, courriel, identifiantOctagri);
        (user.Domaine, user.AccountType) = (domaine, "AD");
        return user;
    }

    /// <summary>
    /// Utilisateur système, créé au démarrage.
    /// </summary>
    public static User CreateSystem(string login)
    {
        var user = Create(login, login, null, null, null, null, null, null);
        user.IsSystem = true;
        return user;
    }

    public void Activate(bool isEnabled) => IsEnabled = isEnabled;

    public void AddToRoles(IEnumerable<int> roles)
    {
        foreach (var role in roles.Distinct().Where(r => _userRoles.All(u => u.RoleId.Value != r)))
            _userRoles.Add(new UserRole { RoleId = new RoleId(role) });
    }

    public void Update(string nomCourt, string? nom, string? prenom, string? cdOrganisme, string? allowedOrganismes,
                       string? courriel, string? identifiantOctagri, IEnumerable<int> roles)
    {
        (NomCourt, Nom, Prenom, CdOrganisme, AllowedOrganismes, Courriel, IdentifiantOctagri) =
            (nomCourt, nom, prenom, cdOrganisme, allowedOrganismes, courriel, identifiantOctagri);
        var kept = roles.ToList();
        _userRoles.RemoveAll(r => !kept.Contains(r.RoleId.Value));
        AddToRoles(kept);
    }
}
