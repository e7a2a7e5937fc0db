// Remplacement écrit à partir des appelants : accès aux rôles.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux rôles.
/// </summary>
public interface IRoleRepository : IBaseRepository<Role, RoleId>
{
    Task<IReadOnlyCollection<Role>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RoleId excludedId, CancellationToken cancellationToken);
    Task<bool> IsUsedAsync(RoleId id, CancellationToken cancellationToken);
}
