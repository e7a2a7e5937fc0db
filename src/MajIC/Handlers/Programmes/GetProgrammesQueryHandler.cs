/*
 * Returns every programme the repository yields, mapped to ProgrammeResponse items in one MapList
 * call. The query has no failure branch: whatever GetAllAsync returns is mapped and wrapped as a
 * success.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Programmes;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Programmes
{
    public sealed class GetProgrammesQueryHandler : IAppQueryHandler<GetProgrammesQuery, IReadOnlyCollection<ProgrammeResponse>>
    {
        private readonly IProgrammesRepository _programmesRepository;
        private readonly IMapper _mapper;

        public GetProgrammesQueryHandler(IProgrammesRepository programmesRepository, IMapper mapper)
        {
            _programmesRepository = programmesRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<IReadOnlyCollection<ProgrammeResponse>>> HandleAsync(GetProgrammesQuery query, CancellationToken cancellationToken)
        {
            var progs = await _programmesRepository.GetAllAsync(cancellationToken);
            // An empty store still gives a successful result holding whatever MapList builds from
            // no items, rather than a not-found failure.
            return AppResult.Success(_mapper.MapList<ProgrammeResponse>(progs));
        }
    }
}
