/*
 * Removes all element links of one programme at once. The programme itself is looked up first, and
 * only its absence is reported as not found. A false result from the bulk delete is reported as a
 * DeleteAll save error carrying the programme and its id.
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
    public sealed class DeleteProgElementsCommandHandler(
        IProgElementsRepository progElementsRepository,
        IProgrammesRepository programmesRepository) : IAppCommandHandler<DeleteProgElementsCommand>
    {
        private readonly IProgElementsRepository _progElementsRepository = progElementsRepository;
        private readonly IProgrammesRepository _programmesRepository = programmesRepository;

        public async Task<AppResult> HandleAsync(
            DeleteProgElementsCommand command, 
            CancellationToken cancellationToken)
        {
            // The check is on the programme, not on its links, so a programme with no elements
            // still reaches the delete call.
            var prog = await _programmesRepository.GetByIdAsync(command.ProgId, cancellationToken);

            if (prog is null)
            {
                return AppResult.Failure(MajIcErrors.Programme.NotFound(id: command.ProgId));
            }

            // Whether any links exist, and what the call returns when there are none, is left to
            // DeleteAllByProgrammeAsync.
            var deleted = await _progElementsRepository.DeleteAllByProgrammeAsync(progId: command.ProgId, cancellationToken);

            return !deleted
                ? AppResult.Failure(DataModelErrors.SaveError(
                    operation: RepositoryOperations.DeleteAll,
                    dataModel: prog,
                    id: command.ProgId))
                : AppResult.Success();
        }
    }
}
