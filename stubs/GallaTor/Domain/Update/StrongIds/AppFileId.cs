// Remplacement écrit à partir des appelants : identifiant fort d'un fichier d'une version d'application.
namespace GallaTor.Domain.Update.StrongIds;

public sealed record AppFileId(int Value);
