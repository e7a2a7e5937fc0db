/*
 * Changes the seven values of an existing permission set. It loads the set by id, applies the
 * request's values, saves it and maps the saved model to a response.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class UpdatePermissionCommandHandler(IPermissionRepository permissionRepository
                                                   , IMapper mapper) : IAppCommandHandler<UpdatePermissionCommand, PermissionResponse>
{
    public async Task<AppResult<PermissionResponse>> HandleAsync(UpdatePermissionCommand command, CancellationToken cancellationToken)
    {
        UpdatePermissionRequest data = command.Data;
        // A missing set stops the call with NotFound before any value from the request is used.
        PermissionSet? permission = await permissionRepository.GetByIdAsync(command.Id, cancellationToken);
        if (permission is null)
        {
            return AppResult.Failure<PermissionResponse>(AuthErrors.PermissionSet.NotFound(command.Id));
        }

        // The seven request values are passed by position, so their order must match the
        // parameters of Update.
        permission.Update(data.Acces, data.Visualisation, data.Execution, data.Ajout, data.Modification, data.Suppression, data.Special);
        PermissionSet? savedPermission = await permissionRepository.UpdateGetDataModelAsync(permission, cancellationToken);
        // A null from the save means the update was not stored. The error then carries the changed
        // entity and the id.
        if (savedPermission is null)
        {
            return AppResult.Failure<PermissionResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, permission, command.Id));
        }

        return AppResult.Success<PermissionResponse>(mapper.Map<PermissionResponse>(savedPermission));
    }
}
