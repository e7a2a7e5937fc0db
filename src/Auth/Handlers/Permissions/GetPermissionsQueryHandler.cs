/*
 * Returns all permission sets from the repository, mapped into a read-only collection of
 * responses.
 */
using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class GetPermissionsQueryHandler(IPermissionRepository permissionRepository
                                               , IMapper mapper) : IAppQueryHandler<GetPermissionsQuery, IReadOnlyCollection<PermissionResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<PermissionResponse>>> HandleAsync(GetPermissionsQuery query, CancellationToken cancellationToken)
    {
        var permissions = await permissionRepository.GetAllAsync(cancellationToken);
        // No check or filter is applied, so an empty repository result is still returned as a
        // success.
        return AppResult.Success<PermissionResponse>(mapper.MapList<PermissionResponse>(permissions));
    }
}
