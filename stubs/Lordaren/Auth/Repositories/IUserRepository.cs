// Remplacement écrit à partir des appelants : accès aux utilisateurs et à leurs mots de passe.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux utilisateurs et à leurs mots de passe.
/// </summary>
public interface IUserRepository : IBaseRepository<User, UserId>
{
    Task<User?> GetByLoginAsync(string login, CancellationToken cancellationToken);
    Task<bool> LoginExistsAsync(string login, CancellationToken cancellationToken);
    Task<bool> NomCourtExistsAsync(string nomCourt, CancellationToken cancellationToken);
    Task<bool> NomCourtExistsAsync(string nomCourt, UserId excludedId, CancellationToken cancellationToken);
    Task<bool> IsUsedAsync(UserId id, CancellationToken cancellationToken);
    Task<bool> VerifyPasswordAsync(UserId id, string password, CancellationToken cancellationToken);
    Task<bool> UpdatePasswordAsync(UserId id, string password, CancellationToken cancellationToken);
}
