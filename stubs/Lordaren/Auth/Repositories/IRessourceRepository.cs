// Remplacement écrit à partir des appelants : accès aux ressources.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux ressources.
/// </summary>
public interface IRessourceRepository : IBaseRepository<Ressource, RessourceId>
{
    Task<IReadOnlyCollection<Ressource>> GetAllByApplicationAsync(ApplicationId applicationId, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<Ressource>> GetAllDispoForRoleAsync(Role role, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(ApplicationId applicationId, string code, RessourceId excludedId, CancellationToken cancellationToken);
    Task<bool> IsUsedAsync(RessourceId id, CancellationToken cancellationToken);
}
