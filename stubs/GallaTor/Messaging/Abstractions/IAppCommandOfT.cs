// Remplacement écrit à partir des appelants : message d'une commande renvoyant une valeur.
namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Message d'une commande renvoyant une valeur.
/// </summary>
public interface IAppCommand<T>;
