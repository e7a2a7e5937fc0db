// Remplacement écrit à partir des appelants : opérations d'un repository.
namespace GallaTor.Domain.Repositories;

/// <summary>
/// Opérations d'écriture d'un repository.
/// </summary>
public enum RepositoryOperations
{
    Insert,
    Update,
    Delete,
    DeleteAll
}
