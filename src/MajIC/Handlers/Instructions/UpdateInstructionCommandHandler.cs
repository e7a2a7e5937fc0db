/*
 * Updates an existing instruction's settings on behalf of the calling user and returns the saved
 * state as an `InstructionResponse`. The handler checks for a user id and then loads the
 * instruction by id. It applies the request's connection, SQL text, order, department options and
 * timeout in one call, then saves through the repository. Each of three outcomes returns its own
 * failure: no user, no instruction, or a null save result.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;

namespace Lordaren.InfraElevage.MajIC.Handlers.Instructions;

public sealed class UpdateInstructionCommandHandler : IAppCommandHandler<UpdateInstructionCommand, InstructionResponse>
{
    private readonly IInstructionsRepository instructionsRepository;
    private readonly IMapper mapper;

    public UpdateInstructionCommandHandler(IInstructionsRepository instructionsRepository, IMapper mapper)
    {
        this.instructionsRepository = instructionsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<InstructionResponse>> HandleAsync(UpdateInstructionCommand command, CancellationToken cancellationToken)
    {
        var request = command.Data;
        var userId = command.UserId;
        // The user check runs before the instruction is loaded, so a command without a user never
        // touches the repository.
        if (userId == null)
        {
            return AppResult.Failure<InstructionResponse>(GallaTor.Authorization.Errors.AuthErrors.User.NoUser());
        }

        // The instruction is loaded so that an unknown id gives a not-found error instead of a
        // save error.
        var instruction = await instructionsRepository.GetByIdAsync(command.InstructionId, cancellationToken);
        if (instruction == null)
        {
            return AppResult.Failure<InstructionResponse>(MajIcErrors.Instruction.NotFound(command.InstructionId));
        }

        // The request carries the database connection as a number, which is cast to
        // `ConnexionRechargement`. All six settings are set together on the loaded instance.
        instruction.UpdateParametrage((ConnexionRechargement)request.DbConnexion, request.SqlText, request.Ordre, request.AvecDepartement, request.Departement, request.TimeOut);

        // The user id goes along with the save, and the returned data model is what gets mapped
        // below.
        var updated = await instructionsRepository.UpdateGetDataModelAsync(instruction, userId, cancellationToken);
        // A null result from the save is the failure signal and is reported with the instruction
        // and its id.
        if (updated == null)
        {
            return AppResult.Failure<InstructionResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, instruction, command.InstructionId));
        }

        return AppResult.Success(mapper.Map<InstructionResponse>(updated));
    }
}
