/*
 * Updates an existing resource's application id, Code and Libelle from the request and returns the
 * saved result mapped to a response. It first rejects a code clash, passing command.Id along with
 * the application id and code. It then loads the resource, failing with NotFound if it is absent,
 * applies Update and saves.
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

public sealed class UpdateRessourceCommandHandler(IRessourceRepository ressourceRepository, IMapper mapper)
        : IAppCommandHandler<UpdateRessourceCommand, RessourceResponse>
{
    public async Task<AppResult<RessourceResponse>> HandleAsync(UpdateRessourceCommand command,
                                                                CancellationToken cancellationToken)
    {
        RessourceRequest data = command.Data;
        ApplicationId appId = new ApplicationId(data.ApplicationId);

        // The code check runs before the existence check, so an unknown id whose code clashes
        // reports CodeExists rather than NotFound.
        if (await ressourceRepository.CodeExistsAsync(appId, data.Code, command.Id, cancellationToken))
            return AppResult.Failure<RessourceResponse>(AuthErrors.Ressource.CodeExists(appId, data.Code));

        Ressource? ressource = await ressourceRepository.GetByIdAsync(command.Id, cancellationToken);
        if (ressource is null)
            return AppResult.Failure<RessourceResponse>(AuthErrors.Ressource.NotFound(command.Id));

        // Update changes the loaded entity in place. That same instance is then saved and, if the
        // save returns null, placed in the save error together with command.Id.
        ressource.Update(appId, data.Code, data.Libelle);
        Ressource? result = await ressourceRepository.UpdateGetDataModelAsync(ressource, cancellationToken);
        if (result is null)
            return AppResult.Failure<RessourceResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, ressource, command.Id));
        return AppResult.Success(mapper.Map<RessourceResponse>(result));
    }
}
