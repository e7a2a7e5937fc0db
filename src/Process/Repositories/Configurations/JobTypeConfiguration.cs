/*
 * Maps job types to the JobTypes table, keyed by Id, with a required Name; the Jobs and
 * JobSchedules mappings point their foreign keys at this key.
 */
using Lordaren.InfraElevage.Process.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.Process.Repositories.Configurations;

/// <summary>
/// Mapping des types de jobs : table JobTypes.
/// </summary>
public sealed class JobTypeConfiguration : IEntityTypeConfiguration<JobType>
{
    public void Configure(EntityTypeBuilder<JobType> builder)
    {
        builder.ToTable("JobTypes");
        builder.HasKey(t => t.Id);
        builder.Property(t => t.Name).IsRequired();
    }
}
