/*
 * Lists the permissions a user holds for one application. Both raw ids from the query are wrapped
 * in their typed forms and each is checked for existence in its repository. Only then are the
 * permissions fetched and mapped.
 */
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Permissions;

public sealed class GetPermissionsFromUserQueryHandler(IPermissionRepository permissionRepository
                                                       , IApplicationRepository applicationRepository
                                                       , IUserRepository userRepository
                                                       , IMapper mapper) : IAppQueryHandler<GetPermissionsFromUserQuery, IReadOnlyCollection<PermissionResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<PermissionResponse>>> HandleAsync(GetPermissionsFromUserQuery query, CancellationToken cancellationToken)
    {
        UserId userId = new UserId(query.UserId);
        // The user is checked before the application, so when both are missing the error names the
        // user.
        if(await userRepository.GetByIdAsync(userId, cancellationToken) is null)
        {
            return AppResult.Failure<IReadOnlyCollection<PermissionResponse>>(AuthErrors.User.NotFound(userId));
        }

        ApplicationId appId = new ApplicationId(query.AppId);
        if (await applicationRepository.GetByIdAsync(appId, cancellationToken) is null)
        {
            return AppResult.Failure<IReadOnlyCollection<PermissionResponse>>(AuthErrors.Application.NotFound(appId));
        }

        // Once both exist, an empty permission result is still a success. The repository takes the
        // user id first, then the application id.
        var permissions = await permissionRepository.GetAllForAppAndUserAsync(userId, appId, cancellationToken);
        return AppResult.Success<PermissionResponse>(mapper.MapList<PermissionResponse>(permissions));
    }
}
