/*
 * Deletes a resource by id after two guards. The resource must exist, and IsUsedAsync must report
 * it as unused; otherwise the handler returns IsUsedCantDelete and nothing is removed.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using GallaTor.Messaging.Abstractions;
using GallaTor.Domain.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Ressources;

public sealed class DeleteRessourceCommandHandler(IRessourceRepository ressourceRepository)
        : IAppCommandHandler<DeleteRessourceCommand>
{
    public async Task<AppResult> HandleAsync(DeleteRessourceCommand command, CancellationToken cancellationToken)
    {
        Ressource? ressource = await ressourceRepository.GetByIdAsync(command.Id, cancellationToken);
        if (ressource is null)
            return AppResult.Failure(AuthErrors.Ressource.NotFound(command.Id));

        // Without this guard, DeleteAsync would run even on a resource that IsUsedAsync reports as
        // in use.
        if (await ressourceRepository.IsUsedAsync(command.Id, cancellationToken))
            return AppResult.Failure(AuthErrors.Ressource.IsUsedCantDelete(command.Id));

        // The loaded entity is needed here only for this error, which names the Delete operation,
        // the entity and the id.
        if (!await ressourceRepository.DeleteAsync(command.Id, cancellationToken))
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, ressource, command.Id));
        return AppResult.Success();
    }
}
