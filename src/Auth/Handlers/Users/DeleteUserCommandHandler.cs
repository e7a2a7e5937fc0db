/*
 * Deletes a user by id after three checks: the user must exist, must not be flagged as a system
 * user and must not be in use. A false result from the repository delete becomes a save error.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des commandes <see cref="DeleteUserCommand"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
public sealed class DeleteUserCommandHandler(
    IUserRepository userRepository
    )
    : IAppCommandHandler<DeleteUserCommand>
{
    private readonly IUserRepository _userRepository = userRepository;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="DeleteUserCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult"/></returns>
    public async Task<AppResult>
        HandleAsync(DeleteUserCommand command, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(command.UserId, cancellationToken);
        if (user is null)
        {
            return AppResult.Failure(AuthErrors.User.NotFound(command.UserId));
        }

        // The system flag is tested before the usage query, so a system user is refused without
        // querying its usage.
        if (user.IsSystem)
        {
            return AppResult.Failure(AuthErrors.User.IsSystemCantDelete());
        }

        // This runs after the user is loaded, so an unknown id yields NotFound rather than
        // IsUsedCantDelete.
        if (await _userRepository.IsUsedAsync(command.UserId, cancellationToken))
        {
            return AppResult.Failure(AuthErrors.User.IsUsedCantDelete(command.UserId));
        }

        if (!await _userRepository.DeleteAsync(command.UserId, cancellationToken))
        {
            // The loaded user and its id are passed into the error to identify what failed to
            // delete.
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, user, command.UserId));
        }

        return AppResult.Success();
    }
}
