// Remplacement écrit à partir des appelants : accès aux utilisateurs sur EF Core, mots de passe hachés.
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Repositories;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.Auth.Repositories;

/// <summary>
/// Accès aux utilisateurs ; les mots de passe ne sont conservés que hachés.
/// </summary>
public sealed class UserRepository(DbContext context) : BaseRepository<User, UserId>(context), IUserRepository
{
    private static readonly PasswordHasher<User> Hasher = new();

    public Task<User?> GetByLoginAsync(string login, CancellationToken cancellationToken) =>
        Set.FirstOrDefaultAsync(u => u.Login == login, cancellationToken);

    public Task<bool> LoginExistsAsync(string login, CancellationToken cancellationToken) =>
        Set.AnyAsync(u => u.Login == login, cancellationToken);

    public Task<bool> NomCourtExistsAsync(string nomCourt, CancellationToken cancellationToken) =>
        Set.AnyAsync(u => u.NomCourt == nomCourt, cancellationToken);

    public Task<bool> NomCourtExistsAsync(string nomCourt, UserId excludedId, CancellationToken cancellationToken) =>
        Set.AnyAsync(u => u.NomCourt == nomCourt && u.Id != excludedId, cancellationToken);

    public Task<bool> IsUsedAsync(UserId id, CancellationToken cancellationToken) => IsReferencedAsync(id, cancellationToken);

    public async Task<bool> VerifyPasswordAsync(UserId id, string password, CancellationToken cancellationToken)
    {
        var user = await GetByIdAsync(id, cancellationToken);
        return user?.PasswordHash is not null
               && Hasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed;
    }

    public async Task<bool> UpdatePasswordAsync(UserId id, string password, CancellationToken cancellationToken)
    {
        var user = await GetByIdAsync(id, cancellationToken);
        if (user is null)
            return false;
        user.PasswordHash = Hasher.HashPassword(user, password);
        return await UpdateGetDataModelAsync(user, cancellationToken) is not null;
    }
}
