// Remplacement écrit à partir des appelants : identifiant fort d'un utilisateur.
namespace GallaTor.Domain.Authorization.StrongIds;

public sealed record UserId(int Value);
