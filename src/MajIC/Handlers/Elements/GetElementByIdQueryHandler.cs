/*
 * Fetches a single element by id and maps it to an `ElementResponse`. A null result from the
 * repository becomes a not-found failure carrying the requested id. Any other result is mapped and
 * returned as success.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;

namespace Lordaren.InfraElevage.MajIC.Handlers.Elements;

public sealed class GetElementByIdQueryHandler : IAppQueryHandler<GetElementByIdQuery, ElementResponse>
{
    private readonly IElementsRepository elementsRepository;
    private readonly IMapper mapper;

    public GetElementByIdQueryHandler(IElementsRepository elementsRepository, IMapper mapper)
    {
        this.elementsRepository = elementsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<ElementResponse>> HandleAsync(GetElementByIdQuery query, CancellationToken cancellationToken)
    {
        var elem = await elementsRepository.GetByIdAsync(query.ElemId, cancellationToken);

        // Null is the repository's only signal for an absent id here.
        if (elem == null)
        {
            return AppResult.Failure<ElementResponse>(MajIcErrors.Element.NotFound(query.ElemId));
        }

        // Mapping happens only after the null check, so the mapper never receives a missing
        // element.
        var response = mapper.Map<ElementResponse>(elem);

        return AppResult.Success(response);
    }
}
