// Remplacement écrit à partir des appelants : accès aux applications.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux applications.
/// </summary>
public interface IApplicationRepository : IBaseRepository<Application, ApplicationId>
{
    Task<Application?> GetByCodeAsync(string code, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(string code, CancellationToken cancellationToken);
    Task<bool> CodeExistsAsync(string code, ApplicationId excludedId, CancellationToken cancellationToken);
    Task<bool> IsUsedAsync(ApplicationId id, CancellationToken cancellationToken);
}
