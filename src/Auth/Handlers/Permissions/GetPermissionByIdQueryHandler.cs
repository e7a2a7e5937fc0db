/*
 * Fetches one permission set by id and returns it mapped to a response, or returns a NotFound
 * error carrying the requested id when the lookup yields null.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class GetPermissionByIdQueryHandler(IPermissionRepository permissionRepository, IMapper mapper)
        : IAppQueryHandler<GetPermissionByIdQuery, PermissionResponse>
{
    public async Task<AppResult<PermissionResponse>> HandleAsync(GetPermissionByIdQuery query, CancellationToken cancellationToken)
    {
        PermissionSet? result = await permissionRepository.GetByIdAsync(query.Id, cancellationToken);
        if (result is null)
            return AppResult.Failure<PermissionResponse>(AuthErrors.PermissionSet.NotFound(query.Id));
        // The success path always carries a mapped, non-null entity, because the null case has
        // already returned above.
        return AppResult.Success(mapper.Map<PermissionResponse>(result));
    }
}
