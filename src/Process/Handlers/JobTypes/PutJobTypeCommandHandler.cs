/*
 * Creates or replaces the job type with the id given in the command, an upsert keyed by that id. A
 * new JobType is built from the command id and request fields before the lookup, and that same
 * object is either inserted or used to update the stored one. The stored job type is read only to
 * choose between insert and update; none of its values are carried over. Unlike the schedule
 * handlers, no user id is passed to the repository.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.JobSchedules;
using Lordaren.InfraElevage.Process.Messaging.JobTypes;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<Lordaren.InfraElevage.Process.DTOs.JobTypeResponse>;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypes;

public sealed class PutJobTypeCommandHandler(
	IJobTypesRepository jobTypesRepository,
    IMapper mapper
	) : IAppCommandHandler<PutJobTypeCommand, JobTypeResponse>
{

    public async Task<AppResultGeneric> HandleAsync(PutJobTypeCommand command, CancellationToken cancellationToken)
    {
        JobTypeRequest data = command.Data;

		JobType newJobType = JobType.Create(command.Id, data.Priority, data.Name, data.Description);

        JobType? oldJobType = await jobTypesRepository.GetByIdAsync(command.Id, cancellationToken);
        if (oldJobType is null)
        {
            // The insert keeps the caller's id as primary key, so a later call with the same id
            // takes the update branch instead.
            JobType? inserted = await jobTypesRepository.InsertGetDataModelWithPkAsync(newJobType, cancellationToken);
            if (inserted is null)
            {
                return AppResult.Failure<JobTypeResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newJobType));
            }

            return AppResult.Success(mapper.Map<JobTypeResponse>(inserted));
        }

        // The whole job type is overwritten from the request: a request with a new Priority and
        // the old Name still writes both values, replacing the stored record's fields.
        JobType? updated = await jobTypesRepository.UpdateGetDataModelAsync(newJobType, cancellationToken);
        if (updated is null)
        {
            return AppResult.Failure<JobTypeResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, newJobType, command.Id));
        }

        return AppResult.Success(mapper.Map<JobTypeResponse>(updated));
    }
}
