// Remplacement écrit à partir des appelants : erreurs d'enregistrement d'un modèle de données.
using GallaTor.Domain.Repositories;

namespace GallaTor.Domain.Errors;

/// <summary>
/// Erreurs liées à l'enregistrement des modèles de données.
/// </summary>
public static class DataModelErrors
{
    /// <summary>
    /// L'opération sur le modèle de données n'a pas pu être enregistrée.
    /// </summary>
    public static Error SaveError(RepositoryOperations operation, object? dataModel, object? id = null) =>
        Error.Failure($"DataModel.{operation}",
            $"L'opération {operation} sur {dataModel?.GetType().Name ?? "un modèle de données"}{(id is null ? "" : $" ({id})")} n'a pas pu être enregistrée.");
}
