/*
 * Fetches the info record for one job type, keyed by the job type id in the query, and maps it to
 * a JobTypeInfoResponse. A missing record gives a not-found failure that names the requested job
 * type id; otherwise the mapped record is returned as success.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Errors;
using Lordaren.InfraElevage.Process.Messaging.JobTypeInfos;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<Lordaren.InfraElevage.Process.DTOs.JobTypeInfoResponse>;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypeInfos;

public sealed class GetJobTypeInfoByIdQueryHandler(
    IJobTypeInfosRepository infosRepository,
    IMapper mapper
  ) :
    IAppQueryHandler<GetJobTypeInfoByIdQuery, JobTypeInfoResponse>
{

    public async Task<AppResultGeneric> HandleAsync(GetJobTypeInfoByIdQuery query, CancellationToken cancellationToken)
    {

        // The info repository is queried with the job type's id, so each info record is found
        // under the id of the job type it belongs to.
        JobTypeInfo? jobTypeInfo = await infosRepository.GetByIdAsync(query.JobTypeId, cancellationToken);
        if (jobTypeInfo is null)
        {
            return AppResult.Failure<JobTypeInfoResponse>(ProcessErrors.JobTypeInfo.NotFound(query.JobTypeId));
        }

        return AppResult.Success(mapper.Map<JobTypeInfoResponse>(jobTypeInfo));
    }
}
