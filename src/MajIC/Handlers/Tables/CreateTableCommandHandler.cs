/*
 * Creates a table attached to an existing element. The command's element id is wrapped in an
 * ElementId and looked up before anything is built, so no table is inserted for an unknown
 * element. The table is then assembled from the command data and inserted along with the user id.
 * The returned data model is mapped to a TableResponse.
 */
using GallaTor.Domain.DataModels;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using GallaTor.Authorization.Errors;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Tables;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Handlers.Tables
{
    public sealed class CreateTableCommandHandler : IAppCommandHandler<CreateTableCommand, TableResponse>
    {
        private readonly ITablesRepository _tablesRepository;
        private readonly IElementsRepository _elementsRepository;
        private readonly IMapper _mapper;

        public CreateTableCommandHandler(
            ITablesRepository tablesRepository,
            IElementsRepository elementsRepository,
            IMapper mapper)
        {
            _tablesRepository = tablesRepository;
            _elementsRepository = elementsRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<TableResponse>> HandleAsync(CreateTableCommand command, CancellationToken cancellationToken)
        {
            var data = command.Data;
            var userId = command.UserId;
            // The user check comes first, so a request without a user never touches either
            // repository.
            if (userId is null)
            {
                return AppResult.Failure<TableResponse>(AuthErrors.User.NoUser());
            }

            // The raw element id is wrapped once, and that same ElementId is used for the lookup,
            // the not-found error and the new table.
            var elemId = new ElementId(data.ElementId);

            var element = await _elementsRepository.GetByIdAsync(elemId, cancellationToken);
            if (element is null)
            {
                return AppResult.Failure<TableResponse>(MajIcErrors.Element.NotFound(elemId));
            }

            // The mode is carried as a nullable value in the command data. This cast needs it to
            // hold a value; the null-forgiving operator only silences the compiler's nullability
            // warning.
            ModeEffacement mode = (ModeEffacement)data.ModeEffacement!;
            var table = Table.Create(
                elemId,
                data.TitreTable,
                data.ProcDebut,
                data.ProcChargement,
                data.CondEffacement,
                data.NomTableLocale,
                data.ProcFin,
                mode,
                data.BDLocale);

            // A null return from the insert is reported as a save error built from the unsaved
            // table, since no stored model exists to describe it.
            var created = await _tablesRepository.InsertGetDataModelAsync(table, userId, cancellationToken);
            if (created is null)
            {
                return AppResult.Failure<TableResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, table));
            }

            return AppResult.Success(_mapper.Map<TableResponse>(created));
        }
    }
}
