// Remplacement écrit à partir des appelants : erreurs du domaine d'autorisation.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;

namespace GallaTor.Authorization.Errors;

/// <summary>
/// Erreurs des applications, utilisateurs, rôles, ressources et jeux de permissions.
/// </summary>
public static class AuthErrors
{
    public static class Application
    {
        public static Error NotFound(ApplicationId id) => Error.NotFound("Application.NotFound", $"L'application {id.Value} n'existe pas.");
        public static Error NotFound(string code) => Error.NotFound("Application.NotFound", $"L'application {code} n'existe pas.");
        public static Error CodeExists(string code) => Error.Conflict("Application.CodeExists", $"Le code d'application {code} existe déjà.");
        public static Error IsUsedCantDelete(ApplicationId id) => Error.Conflict("Application.IsUsed", $"L'application {id.Value} est utilisée et ne peut être supprimée.");
    }

    public static class User
    {
        public static Error NotFound(UserId id) => Error.NotFound("User.NotFound", $"L'utilisateur {id.Value} n'existe pas.");
        public static Error NoUser() => Error.Unauthorized("User.NoUser", "Aucun utilisateur authentifié.");
        public static Error InvalidLogin() => Error.Unauthorized("User.InvalidLogin", "Identifiant ou mot de passe incorrect.");
        public static Error LoginExists(string login) => Error.Conflict("User.LoginExists", $"Le login {login} existe déjà.");
        public static Error NomCourtExists(string nomCourt) => Error.Conflict("User.NomCourtExists", $"Le nom court {nomCourt} existe déjà.");
        public static Error IsSystemCantDelete() => Error.Forbidden("User.IsSystem", "L'utilisateur système ne peut être supprimé.");
        public static Error IsUsedCantDelete(UserId id) => Error.Conflict("User.IsUsed", $"L'utilisateur {id.Value} est utilisé et ne peut être supprimé.");
        public static Error PasswordChangeForbidden(UserId id) => Error.Forbidden("User.PasswordChangeForbidden", $"Le mot de passe de l'utilisateur {id.Value} ne peut être changé.");
        public static Error BadCredentials(UserId id) => Error.Unauthorized("User.BadCredentials", $"L'ancien mot de passe de l'utilisateur {id.Value} est incorrect.");
        public static Error NewPasswordMismatch(UserId id) => Error.Validation("User.NewPasswordMismatch", "Le nouveau mot de passe et sa confirmation diffèrent.");
        public static Error PasswordMustBeDifferent(UserId id) => Error.Validation("User.PasswordMustBeDifferent", "Le nouveau mot de passe doit différer de l'ancien.");
    }

    public static class Role
    {
        public static Error NotFound(RoleId id) => Error.NotFound("Role.NotFound", $"Le rôle {id.Value} n'existe pas.");
        public static Error CodeExists(ApplicationId applicationId, string code) => Error.Conflict("Role.CodeExists", $"Le code de rôle {code} existe déjà pour l'application {applicationId.Value}.");
        public static Error IsUsedCantDelete(RoleId id) => Error.Conflict("Role.IsUsed", $"Le rôle {id.Value} est utilisé et ne peut être supprimé.");
    }

    public static class Ressource
    {
        public static Error NotFound(RessourceId id) => Error.NotFound("Ressource.NotFound", $"La ressource {id.Value} n'existe pas.");
        public static Error CodeExists(ApplicationId applicationId, string code) => Error.Conflict("Ressource.CodeExists", $"Le code de ressource {code} existe déjà pour l'application {applicationId.Value}.");
        public static Error IsUsedCantDelete(RessourceId id) => Error.Conflict("Ressource.IsUsed", $"La ressource {id.Value} est utilisée et ne peut être supprimée.");
    }

    public static class PermissionSet
    {
        public static Error NotFound(PermissionId id) => Error.NotFound("PermissionSet.NotFound", $"Le jeu de permissions {id.Value} n'existe pas.");
        public static Error Exists(RoleId roleId, RessourceId ressourceId) => Error.Conflict("PermissionSet.Exists", $"Un jeu de permissions existe déjà pour le rôle {roleId.Value} sur la ressource {ressourceId.Value}.");
    }
}
