/*
 * Returns every instruction from the repository, mapped as a list to InstructionResponse. There is
 * no filter and no failure branch: whatever the repository returns is wrapped in a success result.
 */
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.Instructions
{
    public sealed class GetInstructionsQueryHandler(
        IInstructionsRepository instructionsRepository,
        IMapper mapper) : IAppQueryHandler<GetInstructionsQuery, IReadOnlyCollection<InstructionResponse>>
    {
        private readonly IInstructionsRepository _instructionsRepository = instructionsRepository;
        private readonly IMapper _mapper = mapper;

        public async Task<AppResult<IReadOnlyCollection<InstructionResponse>>> HandleAsync(
            GetInstructionsQuery query,
            CancellationToken cancellationToken)
        {
            // Only the cancellation token is passed, so all stored instructions are read and
            // mapped in one go.
            var instrs = await _instructionsRepository.GetAllAsync(cancellationToken: cancellationToken);

            return AppResult.Success(_mapper.MapList<InstructionResponse>(instrs));
        }
    }
}
