using Lordaren.InfraElevage.Process.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.Process.Repositories.Configurations;

/// <summary>
/// Mapping des programmations de jobs : table JobSchedules, liée à leur type de job.
/// </summary>
public sealed class JobScheduleConfiguration : IEntityTypeConfiguration<JobSchedule>
{
    public void Configure(EntityTypeBuilder<JobSchedule> builder)
    {
        builder.ToTable("JobSchedules");
        builder.HasKey(s => s.Id);
        builder.HasOne<JobType>().WithMany().HasForeignKey(s => s.JobTypeId).OnDelete(DeleteBehavior.Restrict);
    }
}
