// Remplacement écrit à partir des appelants : paramètres système (section System).
namespace Lordaren.Core.Security;

/// <summary>
/// Mots de passe du système.
/// </summary>
public sealed class SystemSettings
{
    public string SystemPassword { get; set; } = string.Empty;
    public string AdGenericPassword { get; set; } = string.Empty;
}
