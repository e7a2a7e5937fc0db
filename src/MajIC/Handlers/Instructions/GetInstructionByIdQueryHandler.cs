/*
 * Returns one instruction, looked up by the id in the query and mapped to InstructionResponse. An
 * id with no record gives a not-found failure instead of a null value.
 */
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;
using Lordaren.InfraElevage.MajIC.Repositories;
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.MajIC.Handlers.Instructions
{
    public sealed class GetInstructionByIdQueryHandler(
        IInstructionsRepository instructionsRepository,
        IMapper mapper) : IAppQueryHandler<GetInstructionByIdQuery, InstructionResponse>
    {
        private readonly IInstructionsRepository _instructionsRepository = instructionsRepository;
        private readonly IMapper _mapper = mapper;

        public async Task<AppResult<InstructionResponse>> HandleAsync(
            GetInstructionByIdQuery query,
            CancellationToken cancellationToken)
        {
            var instr = await _instructionsRepository.GetByIdAsync(
                id: query.InstructionId,
                cancellationToken: cancellationToken);

            if (instr is null)
            {
                return AppResult.Failure<InstructionResponse>(
                    MajIcErrors.Instruction.NotFound(id: query.InstructionId));
            }

            // Mapping happens only after the null check, so the mapper never receives null from
            // this handler.
            return AppResult.Success(_mapper.Map<InstructionResponse>(instr));
        }
    }
}
