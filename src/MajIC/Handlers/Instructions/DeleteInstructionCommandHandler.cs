/*
 * Deletes one instruction by id. It first loads the instruction and returns a not-found failure if
 * there is none, then asks the repository to delete it. A false result from the delete becomes a
 * save error that carries the loaded instruction and its id; otherwise the result is a plain
 * success with no value.
 */
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.Instructions
{
    public sealed class DeleteInstructionCommandHandler(IInstructionsRepository instructionsRepository) :
        IAppCommandHandler<DeleteInstructionCommand>
    {
        private readonly IInstructionsRepository _instructionsRepository = instructionsRepository;

        public async Task<AppResult> HandleAsync(
            DeleteInstructionCommand command,
            CancellationToken cancellationToken)
        {
            var instr = await _instructionsRepository.GetByIdAsync(
                command.InstructionId, 
                cancellationToken);

            // The loaded record serves both to report not-found here and to fill the save error
            // below.
            if (instr is null)
            {
                return AppResult.Failure(
                    MajIcErrors.Instruction.NotFound(command.InstructionId));
            }

            var deleted = await _instructionsRepository.DeleteAsync(
                command.InstructionId, 
                cancellationToken);

            // DeleteAsync reports success as a bool, so false is the only failure signal checked.
            return !deleted
                ? AppResult.Failure(DataModelErrors.SaveError(
                    operation: RepositoryOperations.Delete,
                    dataModel: instr,
                    id: command.InstructionId))
                : AppResult.Success();
        }
    }
}
