/*
 * Reads one job as a flat view, adding its type's name and its creator's login through left joins
 * on JobType and User. If either is missing, the job is still returned with JobTypeName or
 * UserLogin set to null. The result is null only when no job has the given id.
 */
using GallaTor.Authorization.DataModels;
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Vues élaborées des jobs, construites par jointure des jobs, de leurs types et de leurs créateurs.
/// </summary>
public sealed class JobViewsRepository(DbContext context) : IJobViewsRepository
{
    /// <inheritdoc />
    public Task<JobView?> GetByIdAsync(JobId id, CancellationToken cancellationToken = default) =>
        (from j in context.Set<Job>()
         where j.Id == id
         join t in context.Set<JobType>() on j.JobTypeId equals t.Id into types
         from t in types.DefaultIfEmpty()
         join u in context.Set<User>() on j.UserId equals u.Id into users
         from u in users.DefaultIfEmpty()
         select new JobView
         {
             // Only the two joined names can become null through the joins; every other field is
             // copied from the job row unchanged.
             Id = j.Id,
             JobTypeId = j.JobTypeId,
             JobTypeName = t == null ? null : t.Name,
             UserId = j.UserId,
             UserLogin = u == null ? null : u.Login,
             LogLevel = j.LogLevel,
             Options = j.Options,
             MailIfSuccess = j.MailIfSuccess,
             MailIfFailure = j.MailIfFailure,
             Status = j.Status,
             CreatedAt = j.CreatedAt,
             StartRunnerId = j.StartRunnerId,
             StartTime = j.StartTime,
             EndTime = j.EndTime,
             JobResultCode = j.JobResultCode,
             ResultMessage = j.ResultMessage,
             AbortedBy = j.AbortedBy
         }).FirstOrDefaultAsync(cancellationToken);
}
