/*
 * Creates a permission set joining one role to one resource and returns it as a response. The
 * role, the resource and the absence of an existing set for that pair are checked in that order,
 * and the first failing check returns its error before anything is written. Only after all three
 * pass is the entity built from the request's seven flags and inserted.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class CreatePermissionCommandHandler(IPermissionRepository permissionRepository, IRoleRepository roleRepository,
                                                   IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppCommandHandler<CreatePermissionCommand, PermissionResponse>
{
    public async Task<AppResult<PermissionResponse>> HandleAsync(CreatePermissionCommand command,
                                                                 CancellationToken cancellationToken)
    {
        CreatePermissionRequest data = command.Data;
        RoleId rolId = new RoleId(data.RoleId);
        RessourceId resId = new RessourceId(data.RessourceId);

        if (await roleRepository.GetByIdAsync(rolId, cancellationToken) is null)
            return AppResult.Failure<PermissionResponse>(AuthErrors.Role.NotFound(rolId));
        if (await ressourceRepository.GetByIdAsync(resId, cancellationToken) is null)
            return AppResult.Failure<PermissionResponse>(AuthErrors.Ressource.NotFound(resId));
        // This check allows at most one permission set per role-resource pair, so a repeated
        // create for the same pair fails with Exists instead of inserting.
        if (await permissionRepository.PermissionExistsAsync(rolId, resId, cancellationToken))
            return AppResult.Failure<PermissionResponse>(AuthErrors.PermissionSet.Exists(rolId, resId));

        PermissionSet newPermission = PermissionSet.Create(rolId, resId, data.Acces, data.Visualisation, data.Execution,
                                                           data.Ajout, data.Modification, data.Suppression, data.Special);
        // A null from the insert becomes a save error carrying the unsaved entity. Otherwise the
        // data model returned by the repository, not the locally built one, is what gets mapped.
        PermissionSet? result = await permissionRepository.InsertGetDataModelAsync(newPermission, cancellationToken);
        if (result is null)
            return AppResult.Failure<PermissionResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newPermission));
        return AppResult.Success(mapper.Map<PermissionResponse>(result));
    }
}
