/*
 * Deletes a permission set by id. It loads the set first so that a missing id fails with NotFound,
 * and so that a failed delete can report the loaded entity in its save error.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class DeletePermissionCommandHandler(IPermissionRepository permissionRepository)
        : IAppCommandHandler<DeletePermissionCommand>
{
    public async Task<AppResult> HandleAsync(DeletePermissionCommand command, CancellationToken cancellationToken)
    {
        PermissionSet? permission = await permissionRepository.GetByIdAsync(command.Id, cancellationToken);
        if (permission is null)
            return AppResult.Failure(AuthErrors.PermissionSet.NotFound(command.Id));

        // A false result from DeleteAsync becomes a save error naming the Delete operation, the
        // loaded entity and the requested id.
        if (!await permissionRepository.DeleteAsync(command.Id, cancellationToken))
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, permission, command.Id));
        return AppResult.Success();
    }
}
