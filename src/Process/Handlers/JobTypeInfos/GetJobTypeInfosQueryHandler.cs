/*
 * Returns every job type info record as a list of response DTOs. It reads the full set from the
 * info repository with no filtering or paging, maps each element through MapList, and has a single
 * return path, so an empty repository yields a successful empty list rather than a failure.
 */
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.JobTypeInfos;
using Lordaren.InfraElevage.Process.Repositories;
using Lordaren.InfraElevage.Process.StrongIds;
using GallaTor.Mapping;
using AppResult = GallaTor.Domain.Primitives.AppResult;
using AppResultGeneric = GallaTor.Domain.Primitives.AppResult<System.Collections.Generic.IReadOnlyCollection<Lordaren.InfraElevage.Process.DTOs.JobTypeInfoResponse>>;

namespace Lordaren.InfraElevage.Process.Handlers.JobTypeInfos;

public sealed class GetJobTypeInfosQueryHandler(
    IJobTypeInfosRepository infosRepository,
    IMapper mapper
  ) :
    IAppQueryHandler<GetJobTypeInfosQuery, IReadOnlyCollection<JobTypeInfoResponse>>
{

    public async Task<AppResultGeneric> HandleAsync(GetJobTypeInfosQuery query, CancellationToken cancellationToken)
    {

		IReadOnlyCollection<JobTypeInfo> jobTypeInfos = await infosRepository.GetAllAsync(cancellationToken);

        return AppResult.Success(mapper.MapList<JobTypeInfoResponse>(jobTypeInfos));
    }
}
