/*
 * Turns a create-job request into a stored job. It requires a calling user and an existing job
 * type, builds the domain Job from the request fields, inserts it, and maps the row the repository
 * returns into a JobResponse. Each failed check returns a failure result and stops before any
 * write, so nothing is inserted unless both checks pass.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.Extensions.Logging;

namespace Lordaren.InfraElevage.Process.Handlers.Jobs;

public sealed class CreateJobCommandHandler(
    IJobsRepository jobsRepository,
    IJobTypesRepository jobTypesRepository,
    IMapper mapper) : IAppCommandHandler<CreateJobCommand, JobResponse>
{
    private IJobsRepository          _jobsRepository = jobsRepository;
    private IJobTypesRepository      _jobTypesRepository = jobTypesRepository;
    private IMapper                  _mapper = mapper;

    public async Task<AppResult<JobResponse>> HandleAsync(CreateJobCommand command, CancellationToken cancellationToken)
    {
        JobRequest rq = command.Data;
        JobTypeId jtId = new(rq.JobTypeId);

        // The user check runs before the job-type lookup, so a command without a user never
        // reaches either repository.
        UserId? userId = command.UserId;
        if (userId is null) return AppResult.Failure<JobResponse>(AuthErrors.User.NoUser());
        JobType? jobType = await _jobTypesRepository.GetByIdAsync(jtId, cancellationToken);
        if (jobType is null) return AppResult.Failure<JobResponse>(ProcessErrors.JobType.NotFound(jtId));

        // The request's log level is cast to the logging LogLevel enum by value, so a value of 2
        // becomes LogLevel.Information.
        Job newJob = Job.Create(jtId, userId!, (LogLevel)rq.LogLevel, rq.Options, rq.MailIfSuccess, rq.MailIfFailure);

        // The response is mapped from the model the insert returns, not from newJob; a null return
        // becomes an insert save error.
        Job? insertedJobModel = await _jobsRepository.InsertGetDataModelAsync(newJob, cancellationToken);
        if (insertedJobModel is null) return AppResult.Failure<JobResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newJob));

        return AppResult.Success(_mapper.Map<JobResponse>(insertedJobModel));
    }
}
