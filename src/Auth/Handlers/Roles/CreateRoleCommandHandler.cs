/*
 * Creates a role for one application. It rejects a code already taken in that application, builds
 * the domain role, inserts it and maps the stored data model to a RoleResponse. Every outcome is
 * returned as an AppResult, so callers test for success rather than catching.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.DataModels;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Roles;

/// <summary>
/// Handler d'hydratation des commandes <see cref="CreateRoleCommand"/>.
/// </summary>
/// <param name="roleRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class CreateRoleCommandHandler(
    IRoleRepository roleRepository,
    IMapper mapper
    )
    : IAppCommandHandler<CreateRoleCommand, RoleResponse>
{
    private readonly IRoleRepository _roleRepository = roleRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="CreateRoleCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult{TResult}"/></returns>
    public async Task<AppResult<RoleResponse>> HandleAsync(CreateRoleCommand command, CancellationToken
        cancellationToken)
    {
        var data = command.Data;
        // The raw application id is wrapped once and reused by both the uniqueness check and
        // Role.Create, so both see the same value.
        var appId = new ApplicationId(data.ApplicationId);

        if (await _roleRepository.CodeExistsAsync(appId, data.Code, cancellationToken))
        {
            return AppResult.Failure<RoleResponse>(AuthErrors.Role.CodeExists(appId, data.Code));
        }

        var result = Role.Create(appId, data.Code, data.Description);

        // A null return from the insert is the only failure signal checked here. The error carries
        // the unsaved role for context.
        var insert = await _roleRepository.InsertGetDataModelAsync(result, cancellationToken);
        if (insert is null)
        {
            return AppResult.Failure<RoleResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, result));
        }


        // The response is mapped from the data model the repository returned, not from the domain
        // object built above.
        return AppResult.Success(_mapper.Map<RoleResponse>(insert));
    }
}
