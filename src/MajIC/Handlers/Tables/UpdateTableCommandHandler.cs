/*
 * Changes the settings of an existing table and returns the saved state. The user id is required
 * before any read. The table is then loaded by id, its settings are passed to UpdateParametrage,
 * and the same instance is saved with the user id. Unlike the create path, the element id is not
 * among the values passed, so the table's element link is not part of the change.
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
    public sealed class UpdateTableCommandHandler : IAppCommandHandler<UpdateTableCommand, TableResponse>
    {
        private readonly ITablesRepository _tablesRepository;
        private readonly IMapper _mapper;

        public UpdateTableCommandHandler(ITablesRepository tablesRepository, IMapper mapper)
        {
            _tablesRepository = tablesRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<TableResponse>> HandleAsync(UpdateTableCommand command, CancellationToken cancellationToken)
        {
            var data = command.Data;
            var userId = command.UserId;
            if (userId is null)
            {
                return AppResult.Failure<TableResponse>(AuthErrors.User.NoUser());
            }

            // Reading before writing means an unknown id fails with a not-found error instead of
            // reaching the update.
            var tbl = await _tablesRepository.GetByIdAsync(command.TableId, cancellationToken);
            if (tbl is null)
            {
                return AppResult.Failure<TableResponse>(MajIcErrors.Table.NotFound(command.TableId));
            }

            // All eight settings from the request are handed over in one call. The nullable mode
            // is cast to ModeEffacement and must hold a value for the cast to succeed.
            tbl.UpdateParametrage(
                data.TitreTable, data.ProcDebut, data.ProcChargement,
                data.CondEffacement, data.NomTableLocale, data.ProcFin,
                (ModeEffacement)data.ModeEffacement!, data.BDLocale);

            // A null result means the save returned no model. The error then carries the modified
            // table together with the requested id.
            var updated = await _tablesRepository.UpdateGetDataModelAsync(tbl, userId, cancellationToken);
            if (updated is null)
            {
                return AppResult.Failure<TableResponse>(DataModelErrors.SaveError(
                    RepositoryOperations.Update, tbl, command.TableId));
            }

            return AppResult.Success(_mapper.Map<TableResponse>(updated));
        }
    }
}
