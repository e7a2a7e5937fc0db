using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Roles;

/// <summary>
/// Handler d'hydratation des queries <see cref="GetRoleByIdQuery"/>.
/// </summary>
/// <param name="roleRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class GetRoleByIdQueryHandler(
    IRoleRepository roleRepository,
    IMapper mapper
    )
    : IAppQueryHandler<GetRoleByIdQuery, RoleResponse>
{
    private readonly IRoleRepository _roleRepository = roleRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Methode de traitement.
    /// </summary>
    /// <param name="query">Query en traitement.</param>
    /// <param name="cancellationToken">Token pour gestion de l'annulation.</param>
    /// <returns><see cref="AppResult{TResult}"/></returns>
    public async Task<AppResult<RoleResponse>> HandleAsync(GetRoleByIdQuery query, CancellationToken
        cancellationToken)
    {
        // A missing role yields a not-found failure carrying the requested id, never an empty
        // success.
        var result = await _roleRepository.GetByIdAsync(query.Id, cancellationToken);
        if (result is null)
        {
            return AppResult.Failure<RoleResponse>(AuthErrors.Role.NotFound(query.Id));
        }

        // The record is mapped to the response shape so the data model is not exposed.
        return AppResult.Success(_mapper.Map<RoleResponse>(result));
    }
}
