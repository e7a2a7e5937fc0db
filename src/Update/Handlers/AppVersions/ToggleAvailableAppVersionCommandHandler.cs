/*
 * Turns an application version's availability on or off on behalf of the calling user. A request
 * that would not change the state is rejected with IsAlreadyAvailable or IsAlreadyUnavailable, so
 * no save is made. Otherwise the entity is changed through MakeAvailable or MakeUnavailable and
 * saved with the user, and the saved record is mapped to the response.
 */
using System.Threading;
using System.Threading.Tasks;
using Lordaren.Apps.BackendApi;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Extensions;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging.AppVersions;
using Lordaren.InfraElevage.Update.Repositories;
using Microsoft.Extensions.Options;
using System.IO.Abstractions;
using GallaTor.Domain.Update.DTOs;

namespace Lordaren.InfraElevage.Update.Handlers.AppVersions;

public sealed class ToggleAvailableAppVersionCommandHandler : IAppCommandHandler<ToggleAvailableAppVersionCommand, AppVersionResponse>
{
    private IAppVersionsRepository appVersionsRepository;
    private IMapper mapper;

    public ToggleAvailableAppVersionCommandHandler(IAppVersionsRepository appVersionsRepository, IMapper mapper)
    {
        this.appVersionsRepository = appVersionsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<AppVersionResponse>> HandleAsync(ToggleAvailableAppVersionCommand command, CancellationToken cancellationToken)
    {
        var user = command.UserId;
        // The user id is needed by the update call at the end, so it is checked before anything is
        // loaded.
        if (user == null)
            return AppResult.Failure<AppVersionResponse>(AuthErrors.User.NoUser());

        var appVersion = await appVersionsRepository.GetByIdAsync(command.Id, cancellationToken);
        if (appVersion == null)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.NotFound(command.Id));

        // command.Active gives the target state: true asks to make the version available, false
        // asks to withdraw it.
        if (command.Active)
        {
            if (appVersion.IsAvailable)
                return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.IsAlreadyAvailable(command.Id));
        
            appVersion.MakeAvailable();
        }
        else
        {
            if(!appVersion.IsAvailable)
             return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.IsAlreadyUnavailable(command.Id));

            appVersion.MakeUnavailable();            
        }

        var res = await appVersionsRepository.UpdateGetDataModelAsync(appVersion, user, cancellationToken);
        // A null means nothing was saved; the error carries the entity as already changed in
        // memory.
        if (res == null)
            return AppResult.Failure<AppVersionResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, appVersion, command.Id));

        return AppResult.Success(mapper.Map<AppVersionResponse>(res));
    }
}
