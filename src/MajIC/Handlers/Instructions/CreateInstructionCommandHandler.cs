/*
 * Creates an instruction for an existing table on behalf of a user. It checks that a user id is
 * present, loads the table named in the request, builds the instruction from the request data,
 * inserts it together with the user id, and maps the stored record to the response. Each check
 * returns a failure early, so nothing is inserted when the user or the table is missing. A null
 * result from the insert is reported as a save error that carries the instruction that was built.
 */
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.Instructions
{
    public sealed class CreateInstructionCommandHandler(
        IInstructionsRepository instructionsRepository,
        ITablesRepository tablesRepository,
        IMapper mapper) : IAppCommandHandler<CreateInstructionCommand, InstructionResponse>
    {
        private readonly IInstructionsRepository _instructionsRepository = instructionsRepository;
        private readonly ITablesRepository _tablesRepository = tablesRepository;
        private readonly IMapper _mapper = mapper;

        public async Task<AppResult<InstructionResponse>> HandleAsync(
            CreateInstructionCommand command,
            CancellationToken cancellationToken)
        {
            var data = command.Data;

            var userId = command.UserId;

            // This check comes before any repository call, so a request without a user reads and
            // writes nothing.
            if (userId is null)
            {
                return AppResult.Failure<InstructionResponse>(AuthErrors.User.NoUser());
            }

            // The raw table id from the request is wrapped once and then used both for the lookup
            // and for the new instruction.
            var tableId = new StrongIds.TableId(data.TableId);

            var table = await _tablesRepository.GetByIdAsync(tableId, cancellationToken);

            // A table the repository can't find ends the request here, so no instruction is
            // created for it.
            if (table is null)
            {
                return AppResult.Failure<InstructionResponse>(
                    MajIcErrors.Table.NotFound(id: tableId));
            }

            // Request fields are copied across as they are; the connection value is cast to
            // ConnexionRechargement.
            var instr = Instruction.Create(
                tableId: tableId,
                connexion: (ConnexionRechargement)data.DbConnexion,
                sqlText: data.SqlText,
                ordre: data.Ordre,
                avecDepartement: data.AvecDepartement,
                departement: data.Departement,
                timeOut: data.TimeOut);

            // The user id goes in with the record, and the returned data model rather than instr
            // is what gets mapped, so the response reflects what the repository gave back.
            var created = await _instructionsRepository
                .InsertGetDataModelAsync(
                    dataModel: instr, 
                    userId, 
                    cancellationToken: cancellationToken);

            // Null counts as a failed insert.
            return created is not null
                ? AppResult.Success(_mapper.Map<InstructionResponse>(created))
                : AppResult.Failure<InstructionResponse>(DataModelErrors.SaveError(
                    operation: RepositoryOperations.Insert,
                    dataModel: instr));
        }
    }
}
