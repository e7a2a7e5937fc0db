/*
 * Looks up a single programme by id and turns the stored entity into a ProgrammeResponse. The
 * repository read comes first, and a null result short-circuits into a not-found failure carrying
 * the requested id.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Programmes;
using Lordaren.InfraElevage.MajIC.Repositories;

namespace Lordaren.InfraElevage.MajIC.Handlers.Programmes
{
    public sealed class GetProgrammeByIdQueryHandler : IAppQueryHandler<GetProgrammeByIdQuery, ProgrammeResponse>
    {
        private readonly IProgrammesRepository _programmesRepository;
        private readonly IMapper _mapper;

        public GetProgrammeByIdQueryHandler(IProgrammesRepository programmesRepository, IMapper mapper)
        {
            _programmesRepository = programmesRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<ProgrammeResponse>> HandleAsync(GetProgrammeByIdQuery query, CancellationToken cancellationToken)
        {
            var prog = await _programmesRepository.GetByIdAsync(query.ProgId, cancellationToken);
            if (prog is null)
            {
                return AppResult.Failure<ProgrammeResponse>(MajIcErrors.Programme.NotFound(query.ProgId));
            }

            // Mapping happens only after the null check, so the mapper is only handed a programme
            // that was actually loaded, and a missing id never produces a response object.
            return AppResult.Success(_mapper.Map<ProgrammeResponse>(prog));
        }
    }
}
