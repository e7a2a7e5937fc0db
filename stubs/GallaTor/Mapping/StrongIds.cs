// Remplacement écrit à partir des appelants : repérage des identifiants forts.
using System.Reflection;

namespace GallaTor.Mapping;

/// <summary>
/// Repère les identifiants forts : les records des namespaces <c>*.StrongIds</c> qui enveloppent une <c>Value</c>.
/// </summary>
public static class StrongIds
{
    public static IEnumerable<Type> Find(params Assembly[] assemblies) =>
        assemblies.SelectMany(a => a.GetTypes())
            .Where(t => t.Namespace?.EndsWith(".StrongIds") == true && t.IsClass && t.GetProperty("Value") is not null);
}
