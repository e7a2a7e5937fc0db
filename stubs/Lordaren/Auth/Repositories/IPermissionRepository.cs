// Remplacement écrit à partir des appelants : accès aux jeux de permissions.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux jeux de permissions.
/// </summary>
public interface IPermissionRepository : IBaseRepository<PermissionSet, PermissionId>
{
    Task<bool> PermissionExistsAsync(RoleId roleId, RessourceId ressourceId, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<PermissionSet>> GetAllByRoleAsync(RoleId roleId, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<PermissionSet>> GetAllByRessourceAsync(RessourceId ressourceId, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<PermissionSet>> GetAllForAppAndUserAsync(UserId userId, ApplicationId applicationId, CancellationToken cancellationToken);
}
