/*
 * Changes the name and code of an existing application. It rejects a code clash, loads the entity,
 * applies the new name and code, saves it and maps the saved model to a response.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Applications;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Applications;

public sealed class UpdateApplicationCommandHandler(IApplicationRepository applicationRepository
                                                    , IMapper mapper) : IAppCommandHandler<UpdateApplicationCommand, ApplicationResponse>
{
    public async Task<AppResult<ApplicationResponse>> HandleAsync(UpdateApplicationCommand command, CancellationToken cancellationToken)
    {
        ApplicationRequest data = command.Data;
        // Unlike creation, the clash check also receives the id being updated. It runs before the
        // lookup, so an unknown id with a taken code fails with CodeExists, not NotFound.
        if(await applicationRepository.CodeExistsAsync(data.Code, command.Id, cancellationToken))
        {
            return AppResult.Failure<ApplicationResponse>(AuthErrors.Application.CodeExists(data.Code));
        }    

        Application? app = await applicationRepository.GetByIdAsync(command.Id, cancellationToken);
        if(app is null)
        {
            return AppResult.Failure<ApplicationResponse>(AuthErrors.Application.NotFound(command.Id));
        }
        // The entity is changed in memory first, and nothing is persisted until the update call
        // below. A null from that call becomes a save error carrying the id.
        app.Update(data.Nom, data.Code);
        Application? application = await applicationRepository.UpdateGetDataModelAsync(app, cancellationToken);
        if(application is null)
        {
            return AppResult.Failure<ApplicationResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, app, command.Id));
        }                        

        return AppResult.Success<ApplicationResponse>(mapper.Map<ApplicationResponse>(application));
    }    
}
