// Remplacement écrit à partir des appelants : message d'une commande sans valeur de retour.
namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Message d'une commande sans valeur de retour.
/// </summary>
public interface IAppCommand;
