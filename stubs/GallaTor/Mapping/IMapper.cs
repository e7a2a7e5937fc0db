// Remplacement écrit à partir des appelants : mapping entre modèles de données et DTOs.
using System.Collections;

namespace GallaTor.Mapping;

/// <summary>
/// Mapping entre modèles de données et DTOs.
/// </summary>
public interface IMapper
{
    T Map<T>(object source);
    IReadOnlyCollection<T> MapList<T>(IEnumerable source);
}
