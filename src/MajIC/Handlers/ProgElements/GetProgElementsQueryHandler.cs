/*
 * Lists the elements linked to one programme, mapped to ElementResponse. The programme id is not
 * looked up first, so the result is always a success holding whatever GetAllByProgrammeAsync
 * returns.
 */
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.ProgElements;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.ProgElements
{
    public sealed class GetProgElementsQueryHandler(
        IProgElementsRepository progElementsRepository,
        IMapper mapper) : IAppQueryHandler<GetProgElementsQuery, IReadOnlyCollection<ElementResponse>>
    {
        private readonly IProgElementsRepository _progElementsRepository = progElementsRepository;
        private readonly IMapper _mapper = mapper;

        public async Task<AppResult<IReadOnlyCollection<ElementResponse>>> HandleAsync(GetProgElementsQuery query, CancellationToken cancellationToken)
        {
            // Links are read by the programme id from the query, with no paging or filter.
            var progElems = await _progElementsRepository.GetAllByProgrammeAsync(query.ProgId, cancellationToken);

            return AppResult.Success(_mapper.MapList<ElementResponse>(progElems));
        }
    }
}
