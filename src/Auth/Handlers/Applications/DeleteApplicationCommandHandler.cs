/*
 * Deletes an application in three guarded steps: it must exist, it must not be in use, and the
 * repository delete must report success. Each failed step returns its own error and stops there.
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

public sealed class DeleteApplicationCommandHandler(IApplicationRepository applicationRepository) : IAppCommandHandler<DeleteApplicationCommand>
{
    public async Task<AppResult> HandleAsync(DeleteApplicationCommand command, CancellationToken cancellationToken)
    {        
        // The loaded entity is used only as the argument to the save error if the final delete
        // fails.
        Application? app = await applicationRepository.GetByIdAsync(command.ApplicationId, cancellationToken);
        if(app is null)
        {
            return AppResult.Failure(AuthErrors.Application.NotFound(command.ApplicationId));
        }

        // Usage is checked only after the record is found, so an unknown id always yields
        // NotFound.
        if(await applicationRepository.IsUsedAsync(command.ApplicationId, cancellationToken))
        {
            return AppResult.Failure(AuthErrors.Application.IsUsedCantDelete(command.ApplicationId));
        }

        if(await applicationRepository.DeleteAsync(command.ApplicationId, cancellationToken))
        {
            return AppResult.Success();            
        }
        return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, app, command.ApplicationId));
    }
}
