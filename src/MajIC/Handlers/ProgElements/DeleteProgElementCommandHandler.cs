/*
 * Deletes a single programme-element link, identified by the programme id and element id combined
 * into a ProgElementId. The record is loaded first so that a missing pair yields a not-found
 * failure, and an existing one can be attached to the save error if the delete returns false.
 */
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.ProgElements;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.ProgElements
{
    public sealed class DeleteProgElementCommandHandler(IProgElementsRepository progElementsRepository) : IAppCommandHandler<DeleteProgElementCommand>
    {
        private readonly IProgElementsRepository _progElementsRepository = progElementsRepository;

        public async Task<AppResult> HandleAsync(
            DeleteProgElementCommand command,
            CancellationToken cancellationToken)
        {
            // The same composite id is used for the lookup, the delete and both error results.
            var id = new ProgElementId(command.ProgId, command.ElemId);
            var progElem = await _progElementsRepository.GetByIdAsync(id, cancellationToken);

            if (progElem is null)
            {
                return AppResult.Failure(MajIcErrors.ProgElement.NotFound(id: id));
            }

            var deleted = await _progElementsRepository.DeleteAsync(id: id, cancellationToken);

            // A false delete is reported with the record loaded above; true gives a success with
            // no value.
            return !deleted
                ? AppResult.Failure(DataModelErrors.SaveError(
                    operation: RepositoryOperations.Delete,
                    dataModel: progElem,
                    id: id))
                : AppResult.Success();
        }
    }
}
