/*
 * Answers a query for one job type by id: the repository lookup either becomes a not-found failure
 * carrying the requested id, or is mapped to a JobTypeResponse and wrapped in a success result.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.JobTypes;
using Lordaren.InfraElevage.Process.Repositories;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypes;

/// <summary>
/// Gestionnaire de requête pour récupérer un type de travail par son identifiant.
/// </summary>
public sealed class GetJobTypeByIdQueryHandler(IJobTypesRepository jobTypesRepository, IMapper mapper)
	: IAppQueryHandler<GetJobTypeByIdQuery, JobTypeResponse>
{
	/// <inheritdoc />
	public async Task<AppResult<JobTypeResponse>> HandleAsync(GetJobTypeByIdQuery query, CancellationToken cancellationToken)
	{
		var jobType = await jobTypesRepository.GetByIdAsync(query.JobTypeId, cancellationToken);
		// A null lookup returns here, before mapping, so the mapper never receives null.
		if (jobType is null) return AppResult.Failure<JobTypeResponse>(ProcessErrors.JobType.NotFound(query.JobTypeId));

		return AppResult.Success(mapper.Map<JobTypeResponse>(jobType));
	}
}
