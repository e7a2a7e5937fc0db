/*
 * Edits an existing role. It checks that the new code is not taken in the target application,
 * loads the role by id, applies the new application, code and description through Update, saves it
 * and maps the stored data model to a RoleResponse.
 */
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Roles;

/// <summary>
/// Handler d'hydratation des commandes <see cref="EditRoleCommand"/>.
/// </summary>
/// <param name="roleRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class EditRoleCommandHandler(
    IRoleRepository roleRepository,
    IMapper mapper
    )
    : IAppCommandHandler<EditRoleCommand, RoleResponse>
{
    private readonly IRoleRepository _roleRepository = roleRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="EditRoleCommand"/>.
    /// </summary>
    /// <param name="request">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult{TResult}"/></returns>
    public async Task<AppResult<RoleResponse>> HandleAsync(EditRoleCommand request, CancellationToken
        cancellationToken)
    {
        var data = request.Data;
        var appId = new ApplicationId(data.ApplicationId);

        // This overload also receives the role's own id. Because it runs before the lookup, a
        // request with an unknown id and a clashing code returns CodeExists, not NotFound.
        if (await _roleRepository.CodeExistsAsync(appId, data.Code, request.Id, cancellationToken))
        {
            return AppResult.Failure<RoleResponse>(AuthErrors.Role.CodeExists(appId, data.Code));
        }

        var result = await _roleRepository.GetByIdAsync(request.Id, cancellationToken);
        if (result is null)
        {
            return AppResult.Failure<RoleResponse>(AuthErrors.Role.NotFound(request.Id));
        }

        // The application id is updated as well, so a role can be moved to another application.
        // The code check above was made against that new application.
        result.Update(appId, data.Code, data.Description);

        // A null result means the update was not saved. The error includes the role and the
        // requested id.
        var update = await _roleRepository.UpdateGetDataModelAsync(result, cancellationToken);
        if (update is null)
        {
            return AppResult.Failure<RoleResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, result,
                request.Id));
        }

        return AppResult.Success(_mapper.Map<RoleResponse>(update));
    }
}
