/*
 * Deletes a role by id in three guarded steps: the role must exist, must not be in use, and the
 * repository delete must report success. The first step that fails decides the error returned.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Roles;

/// <summary>
/// Handler d'hydratation des commandes <see cref="DeleteRoleCommand"/>.
/// </summary>
/// <param name="roleRepository">de données.</param>
public sealed class DeleteRoleCommandHandler(
    IRoleRepository roleRepository
    )
    : IAppCommandHandler<DeleteRoleCommand>
{
    private readonly IRoleRepository _roleRepository = roleRepository;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="DeleteRoleCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult"/></returns>
    public async Task<AppResult>
        HandleAsync(DeleteRoleCommand command, CancellationToken cancellationToken)
    {
        // The loaded role is kept so that the save error below can describe which role failed to
        // delete.
        var role = await _roleRepository.GetByIdAsync(command.Id, cancellationToken);
        if (role is null)
        {
            return AppResult.Failure(AuthErrors.Role.NotFound(command.Id));
        }

        // This runs after the existence test, so an unknown id yields NotFound and never
        // IsUsedCantDelete.
        if (await _roleRepository.IsUsedAsync(command.Id, cancellationToken))
        {
            return AppResult.Failure(AuthErrors.Role.IsUsedCantDelete(command.Id));
        }

        // A false result from DeleteAsync becomes a save error for the Delete operation, carrying
        // the role and its id.
        if (!await _roleRepository.DeleteAsync(command.Id, cancellationToken))
        {
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, role, command.Id));
        }

        return AppResult.Success();
    }
}
