// Remplacement écrit à partir des appelants : message d'une query renvoyant un fichier.
namespace GallaTor.Messaging.Abstractions;

/// <summary>
/// Message d'une query renvoyant un fichier.
/// </summary>
public interface IAppFileQuery;
