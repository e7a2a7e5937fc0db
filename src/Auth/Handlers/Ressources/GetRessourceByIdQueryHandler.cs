/*
 * Fetches one resource by id and returns it mapped to a response, or returns a NotFound error with
 * the requested id when the lookup yields null.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Ressources;

public sealed class GetRessourceByIdQueryHandler(IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppQueryHandler<GetRessourceByIdQuery, RessourceResponse>
{
    public async Task<AppResult<RessourceResponse>> HandleAsync(GetRessourceByIdQuery query, CancellationToken cancellationToken)
    {
        Ressource? result = await ressourceRepository.GetByIdAsync(query.Id, cancellationToken);
        if (result is null)
            return AppResult.Failure<RessourceResponse>(AuthErrors.Ressource.NotFound(query.Id));
        // Success always carries a mapped, non-null resource, because the null case has already
        // returned above.
        return AppResult.Success(mapper.Map<RessourceResponse>(result));
    }
}
