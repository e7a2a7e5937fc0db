/*
 * Deletes an application version by id. A missing row becomes NotFound, and a false result from
 * the repository delete becomes a Delete save error that carries the loaded entity.
 */
using System.Threading;
using System.Threading.Tasks;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging.AppVersions;
using Lordaren.InfraElevage.Update.Repositories;

namespace Lordaren.InfraElevage.Update.Handlers.AppVersions;

public sealed class DeleteAppVersionCommandHandler : IAppCommandHandler<DeleteAppVersionCommand>
{
    private IAppVersionsRepository appVersionsRepository;

    public DeleteAppVersionCommandHandler(IAppVersionsRepository appVersionsRepository)
    {
        this.appVersionsRepository = appVersionsRepository;
    }

    public async Task<AppResult> HandleAsync(DeleteAppVersionCommand command, CancellationToken cancellationToken)
    {
        var appVersion = await appVersionsRepository.GetByIdAsync(command.Id, cancellationToken);
        // This read comes before the delete so that a version that never existed can be told apart
        // from a failed delete. It also provides the entity reported by the save error.
        if (appVersion == null)
            return AppResult.Failure(UpdateErrors.AppVersion.NotFound(command.Id));

        var res = await appVersionsRepository.DeleteAsync(command.Id, cancellationToken);
        // The delete's outcome comes back as a boolean, so false has to be mapped to an error
        // here.
        if (res == false)
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, appVersion, command.Id));

        return AppResult.Success();
    }
}
