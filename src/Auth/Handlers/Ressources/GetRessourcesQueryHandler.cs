/*
 * Lists resources and returns them mapped to responses. The list is narrowed to one application
 * when the query carries an application id and is unfiltered otherwise, and this handler always
 * returns success.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Ressources;

public sealed class GetRessourcesQueryHandler(IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppQueryHandler<GetRessourcesQuery, IReadOnlyCollection<RessourceResponse>>
{
    public async Task<AppResult<IReadOnlyCollection<RessourceResponse>>> HandleAsync(GetRessourcesQuery query,
                                                                                     CancellationToken cancellationToken)
    {
        IReadOnlyCollection<Ressource>? ressources;
        // Only HasValue decides the branch, so any present id, even a default one, goes through
        // GetAllByApplicationAsync. An absent id falls back to GetAllAsync.
        if (query.ApplicationId.HasValue) {
            ApplicationId appId = new ApplicationId(query.ApplicationId.Value);
            ressources = await ressourceRepository.GetAllByApplicationAsync(appId, cancellationToken);
        } else
            ressources = await ressourceRepository.GetAllAsync(cancellationToken);
        return AppResult.Success(mapper.MapList<RessourceResponse>(ressources));
    }
}
