/*
 * Makes sure a link between a programme and an element exists and returns it, acting as an
 * idempotent put. After checking the user id, it confirms that both the programme and the element
 * exist, then looks up their composite id. An existing link is returned unchanged, while a missing
 * one is created and inserted with the user id. Only that insert can end in a save error, and
 * repeating the same request returns the stored link without writing again.
 */
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.ProgElements;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.ProgElements
{
    public sealed class PutProgElementCommandHandler(
        IProgElementsRepository progElementsRepository,
        IProgrammesRepository programmeRepository,
        IElementsRepository elementsRepository,
        IMapper mapper) : IAppCommandHandler<PutProgElementCommand, DTOs.ProgElementResponse>
    {
        private readonly IProgElementsRepository _progElementsRepository = progElementsRepository;
        private readonly IProgrammesRepository _programmesRepository = programmeRepository;
        private readonly IElementsRepository _elementsRepository = elementsRepository;
        private readonly IMapper _mapper = mapper;

        public async Task<AppResult<DTOs.ProgElementResponse>> HandleAsync(
            PutProgElementCommand command,
            CancellationToken cancellationToken)
        {
            // The composite id built from the command supplies ProgId and ElemId to every lookup
            // below.
            var id = new StrongIds.ProgElementId(command.ProgId, command.ElemId);
            var userId = command.UserId;

            // Checked before any read, so a request without a user touches no data.
            if (userId is null)
            {
                return AppResult.Failure<DTOs.ProgElementResponse>(AuthErrors.User.NoUser());
            }

            var prog = await _programmesRepository.GetByIdAsync(id.ProgId, cancellationToken);

            if (prog is null)
            {
                return AppResult.Failure<DTOs.ProgElementResponse>(
                    MajIcErrors.Programme.NotFound(id: id.ProgId));
            }

            // The programme is checked before the element, so when both are missing only the
            // programme error is returned.
            var elem = await _elementsRepository.GetByIdAsync(id.ElemId, cancellationToken);

            if (elem is null)
            {
                return AppResult.Failure<DTOs.ProgElementResponse>(
                    MajIcErrors.Element.NotFound(id: id.ElemId));
            }

            ProgElement? progElem;

            // An existing link is reused as it is and never updated; putting the same pair twice
            // inserts on the first call and only reads on the second.
            var existing = await _progElementsRepository.GetByIdAsync(id, cancellationToken);

            if (existing is null)
            {
                var newProgElem = ProgElement.Create(id.ProgId, id.ElemId);

                // The repository's result, not newProgElem, becomes progElem, so the response is
                // mapped from what the insert returned.
                progElem = await _progElementsRepository.InsertGetDataModelWithPkAsync(
                    newProgElem,
                    userId,
                    cancellationToken);

                // Null from the insert is reported as a failed save, carrying the record that was
                // built.
                if (progElem is null)
                {
                    return AppResult.Failure<DTOs.ProgElementResponse>(DataModelErrors.SaveError(
                        operation: RepositoryOperations.Insert,
                        dataModel: newProgElem));
                }
            }
            else
            {
                progElem = existing;
            }

            // Both branches reach this line with a non-null progElem.
            return AppResult.Success(_mapper.Map<DTOs.ProgElementResponse>(progElem));
        }
    }
}
