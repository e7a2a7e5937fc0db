/*
 * Lists every table the repository returns, mapped to TableResponse items in one MapList call.
 * There is no failure path here: the result is a success whatever the collection holds.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Tables;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Tables
{
    public sealed class GetTablesQueryHandler : IAppQueryHandler<GetTablesQuery, IReadOnlyCollection<TableResponse>>
    {
        private readonly ITablesRepository _tablesRepository;
        private readonly IMapper _mapper;

        public GetTablesQueryHandler(ITablesRepository tablesRepository, IMapper mapper)
        {
            _tablesRepository = tablesRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<IReadOnlyCollection<TableResponse>>> HandleAsync(GetTablesQuery query, CancellationToken cancellationToken)
        {
            var tables = await _tablesRepository.GetAllAsync(cancellationToken);
            // An empty table store still produces a success holding whatever MapList builds from
            // no items, not a not-found error.
            return AppResult.Success(_mapper.MapList<TableResponse>(tables));
        }
    }
}
