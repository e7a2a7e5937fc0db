/*
 * Deletes a job type only after two guards pass: no job type with the id gives a not-found
 * failure, and one the repository reports as still used gives an in-use failure. A false return
 * from the delete becomes a save error naming the delete operation, the loaded entity and the id.
 */
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.JobTypes;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypes;

/// <summary>
/// Gestionnaire de commande pour la suppression des types de tâches.
/// </summary>
public sealed class DeleteJobTypeCommandHandler(IJobTypesRepository jobTypesRepository)
	: IAppCommandHandler<DeleteJobTypeCommand>
{
	/// <inheritdoc />
	public async Task<AppResult> HandleAsync(DeleteJobTypeCommand command, CancellationToken cancellationToken)
	{
		var jobType = await jobTypesRepository.GetByIdAsync(command.Id, cancellationToken);
		if (jobType is null) return AppResult.Failure(ProcessErrors.JobType.NotFound(command.Id));

		// The usage check runs before deletion so that a referenced job type is refused rather
		// than removed.
		bool isUsed = await jobTypesRepository.IsUsedAsync(command.Id, cancellationToken);
		if (isUsed) return AppResult.Failure(ProcessErrors.JobType.IsUsedCantDelete(command.Id));

		bool result = await jobTypesRepository.DeleteAsync(command.Id, cancellationToken);
		return result ? 
			AppResult.Success() : 
			AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, jobType, command.Id));
	}
}
