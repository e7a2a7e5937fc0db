/*
 * Returns every element the repository holds, mapped to a read-only collection of
 * `ElementResponse`. This handler has no failure branch: whatever the repository returns is mapped
 * and wrapped as success. The query's own data is never read.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;

namespace Lordaren.InfraElevage.MajIC.Handlers.Elements;

public sealed class GetElementsQueryHandler : IAppQueryHandler<GetElementsQuery, IReadOnlyCollection<ElementResponse>>
{
    private readonly IElementsRepository elementsRepository;
    private readonly IMapper mapper;

    public GetElementsQueryHandler(IElementsRepository elementsRepository, IMapper mapper)
    {
        this.elementsRepository = elementsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<IReadOnlyCollection<ElementResponse>>> HandleAsync(GetElementsQuery request, CancellationToken cancellationToken)
    {
        // No filter or paging is applied, so all rows are loaded in one call.
        var datas = await elementsRepository.GetAllAsync(cancellationToken);

        // Each data model is mapped in turn, and the resulting list is returned as is.
        var response = mapper.MapList<ElementResponse>(datas);

        return AppResult.Success(response);
    }
}
