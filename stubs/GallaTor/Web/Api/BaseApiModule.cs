// Remplacement écrit à partir des appelants : module d'API, un groupe de routes par version.
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;

namespace GallaTor.Web.Api;

/// <summary>
/// Module d'API : mappe un groupe <c>/{name}/v{version}</c> qui exige une authentification, pour chaque version.
/// </summary>
public abstract class BaseApiModule(string name, params int[] versions)
{
    /// <summary>
    /// Ajout des endpoints dans le groupe d'une version du module.
    /// </summary>
    protected abstract void AddEndpoints(RouteGroupBuilder moduleGroup);

    /// <summary>
    /// Tag OpenAPI d'un groupe du module.
    /// </summary>
    protected string BuildTag(string tag) => $"{name} - {tag}";

    /// <summary>
    /// Mappe le module pour chacune de ses versions.
    /// </summary>
    public void MapEndpoints(IEndpointRouteBuilder app)
    {
        foreach (var version in versions)
            AddEndpoints(app.MapGroup($"/{name}/v{version}").RequireAuthorization());
    }

    /// <summary>
    /// Mappe tous les modules d'API des assemblies données.
    /// </summary>
    public static void MapApiModules(IEndpointRouteBuilder app, params Assembly[] assemblies)
    {
        foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(BaseApiModule))))
            ((BaseApiModule)Activator.CreateInstance(type)!).MapEndpoints(app);
    }
}
