/*
 * Looks up one table by id and maps it to a TableResponse. A null repository result short-circuits
 * into a not-found error naming the requested id. Otherwise, the loaded table is mapped and
 * wrapped as a success.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Tables;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Tables
{
    public sealed class GetTableByIdQueryHandler : IAppQueryHandler<GetTableByIdQuery, TableResponse>
    {
        private readonly ITablesRepository _tablesRepository;
        private readonly IMapper _mapper;

        public GetTableByIdQueryHandler(ITablesRepository tablesRepository, IMapper mapper)
        {
            _tablesRepository = tablesRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<TableResponse>> HandleAsync(GetTableByIdQuery query, CancellationToken cancellationToken)
        {
            var tbl = await _tablesRepository.GetByIdAsync(query.TableId, cancellationToken);
            if (tbl is null)
            {
                // The error is built from the requested id, since there is no loaded entity to
                // describe.
                return AppResult.Failure<TableResponse>(MajIcErrors.Table.NotFound(query.TableId));
            }

            return AppResult.Success(_mapper.Map<TableResponse>(tbl));
        }
    }
}
