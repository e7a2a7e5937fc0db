/*
 * Deletes one table by id. It loads the table first, so an unknown id fails with a not-found
 * error. It then calls DeleteAsync, and a false result becomes a save error carrying the loaded
 * table and its id. Only a true result reports success.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Tables;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Tables
{
    public sealed class DeleteTableCommandHandler : IAppCommandHandler<DeleteTableCommand>
    {
        private readonly ITablesRepository _tablesRepository;

        public DeleteTableCommandHandler(ITablesRepository tablesRepository)
        {
            _tablesRepository = tablesRepository;
        }

        public async Task<AppResult> HandleAsync(DeleteTableCommand command, CancellationToken cancellationToken)
        {
            var tbl = await _tablesRepository.GetByIdAsync(command.TableId, cancellationToken);
            if (tbl is null)
            {
                return AppResult.Failure(MajIcErrors.Table.NotFound(command.TableId));
            }

            // Deletion runs only after the existence check, so the not-found case and the
            // failed-delete case produce different errors.
            var success = await _tablesRepository.DeleteAsync(command.TableId, cancellationToken);
            if (!success)
            {
                return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, tbl, command.TableId));
            }

            return AppResult.Success();
        }
    }
}
