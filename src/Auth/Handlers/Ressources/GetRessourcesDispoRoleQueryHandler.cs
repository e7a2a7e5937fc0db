/*
 * Lists the resources that GetAllDispoForRoleAsync returns for a given role, mapped to responses.
 * The role is loaded first, and a null lookup fails with NotFound. The loaded Role entity itself,
 * not just its id, is then handed to the repository.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Ressources;

public sealed class GetRessourcesDispoRoleQueryHandler(IRessourceRepository ressourceRepository, IRoleRepository roleRepository, IMapper mapper)
        : IAppQueryHandler<GetRessourcesDispoRoleQuery, IReadOnlyCollection<RessourceResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<RessourceResponse>>> HandleAsync(GetRessourcesDispoRoleQuery query,
                                                                                     CancellationToken cancellationToken)
    {
        Role? role = await roleRepository.GetByIdAsync(query.RoleId, cancellationToken);
        if (role == null)
            return AppResult.Failure<IReadOnlyCollection<RessourceResponse>>(AuthErrors.Role.NotFound(query.RoleId));
        // Because the entity is passed here, the repository works from the role exactly as just
        // loaded, and the query's RoleId is not used past this point.
        IReadOnlyCollection<Ressource> ressources = await ressourceRepository.GetAllDispoForRoleAsync(role, cancellationToken);
        return AppResult.Success(mapper.MapList<RessourceResponse>(ressources));
    }
}
