/*
 * Deletes one programme by its id and reports the expected failures as an AppResult. The handler
 * first loads the programme, so an unknown id yields a not-found error naming that id, and only
 * then asks the repository to delete it. A false result from the delete becomes a save error.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Programmes;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Programmes
{
    public sealed class DeleteProgrammeCommandHandler : IAppCommandHandler<DeleteProgrammeCommand>
    {
        private readonly IProgrammesRepository _programmesRepository;

        public DeleteProgrammeCommandHandler(IProgrammesRepository programmesRepository)
        {
            _programmesRepository = programmesRepository;
        }

        public async Task<AppResult> HandleAsync(DeleteProgrammeCommand command, CancellationToken cancellationToken)
        {
            var prog = await _programmesRepository.GetByIdAsync(command.ProgId, cancellationToken);
            if (prog is null)
            {
                return AppResult.Failure(MajIcErrors.Programme.NotFound(command.ProgId));
            }

            // The delete runs only after the existence check, so "missing" and "failed to delete"
            // give different errors. The loaded entity is kept so the save error can describe
            // which programme failed.
            var success = await _programmesRepository.DeleteAsync(command.ProgId, cancellationToken);
            if (!success)
            {
                return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, prog, command.ProgId));
            }

            return AppResult.Success();
        }
    }
}
