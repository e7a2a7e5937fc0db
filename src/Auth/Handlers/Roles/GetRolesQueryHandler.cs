/*
 * Lists roles and returns them mapped to responses. The list is narrowed to one application when
 * the query carries an application id and is unfiltered otherwise, and there is no failure path.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Roles;

public sealed class GetRolesQueryHandler(IRoleRepository roleRepository, IMapper mapper)
        : IAppQueryHandler<GetRolesQuery, IReadOnlyCollection<RoleResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<RoleResponse>>> HandleAsync(GetRolesQuery query, CancellationToken cancellationToken)
    {
        IReadOnlyCollection<Role>? roles;
        // Only HasValue decides the branch, so any present id goes to GetAllByApplicationAsync
        // whatever its value. An absent id falls back to GetAllAsync.
        if (query.ApplicationId.HasValue) {
            ApplicationId appId = new ApplicationId(query.ApplicationId.Value);
            roles = await roleRepository.GetAllByApplicationAsync(appId, cancellationToken);
        } else
            roles = await roleRepository.GetAllAsync(cancellationToken);
        return AppResult.Success(mapper.MapList<RoleResponse>(roles));
    }
}
