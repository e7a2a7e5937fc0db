/*
 * Creates a resource under an application and returns it mapped to a response. A clash reported by
 * CodeExistsAsync for the request's application id and code returns CodeExists before anything is
 * written. The data model returned by the insert, not the locally built entity, is what gets
 * mapped.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Ressources;

public sealed class CreateRessourceCommandHandler(IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppCommandHandler<CreateRessourceCommand, RessourceResponse>
{
    public async Task<AppResult<RessourceResponse>> HandleAsync(CreateRessourceCommand command,
                                                                CancellationToken cancellationToken)
    {
        RessourceRequest data = command.Data;
        ApplicationId appId = new ApplicationId(data.ApplicationId);

        // This check runs before the entity is built, so a duplicate code never reaches the
        // insert. The error reports the application id and code that clashed.
        if (await ressourceRepository.CodeExistsAsync(appId, data.Code, cancellationToken))
            return AppResult.Failure<RessourceResponse>(AuthErrors.Ressource.CodeExists(appId, data.Code));

        Ressource newRessource = Ressource.Create(appId, data.Code, data.Libelle);
        Ressource? result = await ressourceRepository.InsertGetDataModelAsync(newRessource, cancellationToken);
        if (result is null)
            return AppResult.Failure<RessourceResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newRessource));
        return AppResult.Success(mapper.Map<RessourceResponse>(result));
    }
}
