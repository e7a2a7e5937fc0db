// Remplacement écrit à partir des appelants : message d'une query renvoyant une valeur.
namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Message d'une query renvoyant une valeur.
/// </summary>
public interface IAppQuery<T>;
