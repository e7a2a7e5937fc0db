// Remplacement écrit à partir des appelants : application cliente.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Authorization.DataModels;

/// <summary>
/// Application cliente, identifiée par son code.
/// </summary>
public sealed class Application : BaseDataModel<ApplicationId>
{
    private Application() { }

    public string Nom { get; private set; } = string.Empty;
    public string Code { get; private set; } = string.Empty;

    public static Application Create(string nom, string code) => new() { Nom = nom, Code = code };

    public void Update(string nom, string code) => (Nom, Code) = (nom, code);
}
