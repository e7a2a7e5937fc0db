/*
 * Lists the permission sets the repository returns for one role, mapped to responses. An unknown
 * role id fails with NotFound before any permissions are read, which keeps a missing role distinct
 * from a role that has no permission sets.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class GetPermissionsFromRoleQueryHandler(IPermissionRepository permissionRepository, IRoleRepository roleRepository, IMapper mapper)
        : IAppQueryHandler<GetPermissionsFromRoleQuery, IReadOnlyCollection<PermissionResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<PermissionResponse>>> HandleAsync(GetPermissionsFromRoleQuery query,
                                                                                      CancellationToken cancellationToken)
    {
        RoleId rolId = new RoleId(query.Id);
        if (await roleRepository.GetByIdAsync(rolId, cancellationToken) is null)
            return AppResult.Failure<IReadOnlyCollection<PermissionResponse>>(AuthErrors.Role.NotFound(rolId));
        // The role's existence is already established at this point, so an empty collection from
        // this call still produces a successful, empty result.
        IReadOnlyCollection<PermissionSet> permissions = await permissionRepository.GetAllByRoleAsync(rolId, cancellationToken);
        return AppResult.Success(mapper.MapList<PermissionResponse>(permissions));
    }
}
