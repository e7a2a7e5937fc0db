/*
 * Creates or replaces a programme under the id given in the command, acting as an upsert. After
 * checking that a user id is present, it reads the programme by id. On a miss, it builds a new
 * Programme from that id and the description and inserts it. On a hit, it updates the description
 * on the loaded entity and saves that. On success, both paths hand the data model returned by the
 * repository to the mapper.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using GallaTor.Authorization.Errors;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Programmes;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Handlers.Programmes
{
    public sealed class PutProgrammeCommandHandler : IAppCommandHandler<PutProgrammeCommand, ProgrammeResponse>
    {
        private readonly IProgrammesRepository _programmeRepository;
        private readonly IMapper _mapper;

        public PutProgrammeCommandHandler(IProgrammesRepository programmeRepository, IMapper mapper)
        {
            _programmeRepository = programmeRepository;
            _mapper = mapper;
        }

        public async Task<AppResult<ProgrammeResponse>> HandleAsync(PutProgrammeCommand command, CancellationToken cancellationToken)
        {
            var pId = command.ProgId;
            var data = command.Data;
            var userId = command.UserId;
            // The user id is checked before any repository call, because both the insert and the
            // update below need it. Without it, nothing is read or written.
            if (userId is null)
            {
                return AppResult.Failure<ProgrammeResponse>(AuthErrors.User.NoUser());
            }

            // Vérifier existance pour choisir Insert vs Update
            var check = await _programmeRepository.GetByIdAsync(pId, cancellationToken);
            Programme? prog;
            if (check is null)
            {
                var newProg = Programme.Create(pId, data.Description);
                // The insert that keeps the primary key is used because the new programme already
                // carries the id taken from the command. A null return is treated as a failed
                // save.
                prog = await _programmeRepository.InsertGetDataModelWithPkAsync(newProg, userId, cancellationToken);
                if (prog is null)
                {
                    return AppResult.Failure<ProgrammeResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newProg));
                }
            }
            else
            {
                // The update changes the loaded entity in place. That same instance is passed to
                // the repository and reported in the save error if nothing comes back.
                check.Update(data.Description);
                prog = await _programmeRepository.UpdateGetDataModelAsync(check, userId, cancellationToken);
                if (prog is null)
                {
                    return AppResult.Failure<ProgrammeResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, check));
                }
            }

            return AppResult.Success(_mapper.Map<ProgrammeResponse>(prog));
        }
    }
}
