// Remplacement écrit à partir des appelants : types des claims portés par le jeton.
namespace Lordaren.Core.Security;

/// <summary>
/// Types des claims du jeton JWT.
/// </summary>
public static class LordarenClaimTypes
{
    public const string IdUser = "IdUser";
    public const string Login = "Login";
}
