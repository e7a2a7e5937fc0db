/*
 * Builds one read-only summary per job type from a single query shared by both methods:
 * GetByIdAsync narrows the job types first and takes the first row, while GetAllAsync lists all
 * types. Each row pairs the type with its most recently created job and its count of waiting jobs.
 */
using Lordaren.InfraElevage.Process.DataModels;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Process.Repositories;

/// <summary>
/// Informations des types de jobs, calculées sur leurs jobs : le dernier créé et le nombre en attente.
/// </summary>
public sealed class JobTypeInfosRepository(DbContext context) : IJobTypeInfosRepository
{
    /// <inheritdoc />
    public Task<JobTypeInfo?> GetByIdAsync(JobTypeId id, CancellationToken cancellationToken = default) =>
        Query(context.Set<JobType>().Where(t => t.Id == id)).FirstOrDefaultAsync(cancellationToken);

    /// <inheritdoc />
    public async Task<IReadOnlyCollection<JobTypeInfo>> GetAllAsync(CancellationToken cancellationToken = default) =>
        await Query(context.Set<JobType>()).ToListAsync(cancellationToken);

    /// <summary>
    /// For each type, the inner sequence holds at most one job, the newest by CreatedAt.
    /// DefaultIfEmpty keeps types that have no job: their last is null, so every LastJob field is
    /// null and WaitingJobs is 0. Rows are ordered by Id.
    /// </summary>
    private IQueryable<JobTypeInfo> Query(IQueryable<JobType> jobTypes) =>
        from t in jobTypes
        from last in context.Set<Job>().Where(j => j.JobTypeId == t.Id).OrderByDescending(j => j.CreatedAt).Take(1).DefaultIfEmpty()
        orderby t.Id
        select new JobTypeInfo
        {
            Id = t.Id,
            Priority = t.Priority,
            Name = t.Name,
            Description = t.Description,
            LastJobId = last == null ? null : last.Id,
            LastJobStatus = last == null ? null : last.Status,
            LastJobCreatedAt = last == null ? null : last.CreatedAt,
            LastJobStartTime = last == null ? null : last.StartTime,
            LastJobEndTime = last == null ? null : last.EndTime,
            LastJobResultCode = last == null ? null : last.JobResultCode,
            WaitingJobs = context.Set<Job>().Count(j => j.JobTypeId == t.Id && j.Status == JobStatus.Waiting)
        };
}
