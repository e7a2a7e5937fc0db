/*
 * Lists the permission sets the repository returns for one resource, mapped to responses. The
 * resource is looked up first, so an unknown id yields a NotFound error instead of a list. A known
 * resource with no permission sets still succeeds with whatever collection the repository returns.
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

public sealed class GetPermissionsFromRessourceQueryHandler(IPermissionRepository permissionRepository,
                                                            IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppQueryHandler<GetPermissionsFromRessourceQuery, IReadOnlyCollection<PermissionResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<PermissionResponse>>> HandleAsync(GetPermissionsFromRessourceQuery query,
                                                                                      CancellationToken cancellationToken)
    {
        // The query carries a raw id, so it is wrapped here once and reused for the existence
        // check, the error payload and the listing.
        RessourceId resId = new RessourceId(query.Id);
        if (await ressourceRepository.GetByIdAsync(resId, cancellationToken) is null)
            return AppResult.Failure<IReadOnlyCollection<PermissionResponse>>(AuthErrors.Ressource.NotFound(resId));
        IReadOnlyCollection<PermissionSet> permissions = await permissionRepository.GetAllByRessourceAsync(resId, cancellationToken);
        return AppResult.Success(mapper.MapList<PermissionResponse>(permissions));
    }
}
