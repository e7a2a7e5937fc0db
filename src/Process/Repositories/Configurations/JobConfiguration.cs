using Lordaren.InfraElevage.Process.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.Process.Repositories.Configurations;

/// <summary>
/// Mapping des jobs : table Jobs, liée à leur type de job.
/// </summary>
public sealed class JobConfiguration : IEntityTypeConfiguration<Job>
{
    public void Configure(EntityTypeBuilder<Job> builder)
    {
        builder.ToTable("Jobs");
        builder.HasKey(j => j.Id);
        builder.HasOne<JobType>().WithMany().HasForeignKey(j => j.JobTypeId).OnDelete(DeleteBehavior.Restrict);
        builder.HasIndex(j => new { j.Status, j.CreatedAt });
    }
}
