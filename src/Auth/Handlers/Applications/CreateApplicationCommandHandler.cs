/*
 * Creates an application from the command's request. It rejects a code the repository already
 * knows, builds the entity from the name and code, inserts it and maps the stored model to a
 * response. Each failure comes back as a failed AppResult rather than an exception thrown here.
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

public sealed class CreateApplicationCommandHandler(IApplicationRepository applicationRepository
                                                    , IMapper mapper) : IAppCommandHandler<CreateApplicationCommand, ApplicationResponse>
{
    public async Task<AppResult<ApplicationResponse>> HandleAsync(CreateApplicationCommand command, CancellationToken cancellationToken)
    {
        ApplicationRequest data = command.Data;
        // The code check runs before anything is built, so a duplicate code ends the call with no
        // insert attempted.
        if(await applicationRepository.CodeExistsAsync(data.Code, cancellationToken))
        {
            return AppResult.Failure<ApplicationResponse>(AuthErrors.Application.CodeExists(data.Code));
        }    

        Application newApplication = Application.Create(data.Nom, data.Code);
        // A null from the insert counts as a failed save and is reported with the unsaved entity.
        Application? application = await applicationRepository.InsertGetDataModelAsync(newApplication, cancellationToken);
        if(application is null)
        {
            return AppResult.Failure<ApplicationResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newApplication));
        }                        

        return AppResult.Success<ApplicationResponse>(mapper.Map<ApplicationResponse>(application));
    }    
}
