// Remplacement écrit à partir des appelants : passe la main à Mapster, les identifiants forts vers leur valeur.
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using Mapster;

namespace GallaTor.Mapping;

/// <summary>
/// Mapping par Mapster ; les identifiants forts (namespaces <c>*.StrongIds</c>) des assemblies données sont mappés vers leur valeur.
/// </summary>
public sealed class Mapper : IMapper
{
    private readonly TypeAdapterConfig _config = new();

    public Mapper(params Assembly[] assemblies)
    {
        var addStrongId = typeof(Mapper).GetMethod(nameof(AddStrongId), BindingFlags.NonPublic | BindingFlags.Static)!;
        foreach (var type in StrongIds.Find(assemblies))
            addStrongId.MakeGenericMethod(type, type.GetProperty("Value")!.PropertyType).Invoke(null, [_config]);
    }

    public T Map<T>(object source) => source.Adapt<T>(_config);

    public IReadOnlyCollection<T> MapList<T>(IEnumerable source) => source.Cast<object>().Select(Map<T>).ToList();

    private static void AddStrongId<TId, TValue>(TypeAdapterConfig config)
    {
        var id = Expression.Parameter(typeof(TId));
        config.NewConfig<TId, TValue>().MapWith(Expression.Lambda<Func<TId, TValue>>(Expression.Property(id, "Value"), id));
    }
}
