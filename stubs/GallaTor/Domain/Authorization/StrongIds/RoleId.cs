// Remplacement écrit à partir des appelants : identifiant fort.
namespace GallaTor.Domain.Authorization.StrongIds;

public sealed record RoleId(int Value);
