// Remplacement écrit à partir des appelants : identifiant fort d'une version d'application.
namespace GallaTor.Domain.Update.StrongIds;

public sealed record AppVersionId(int Value);
