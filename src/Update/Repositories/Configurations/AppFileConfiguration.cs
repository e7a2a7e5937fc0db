/*
 * Maps application files to the AppFiles table, keyed by Id; their link to a version and cascade
 * delete are set in the AppVersion mapping.
 */
using GallaTor.Domain.Update.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.Update.Repositories.Configurations;

/// <summary>
/// Mapping des fichiers des versions d'application.
/// </summary>
public sealed class AppFileConfiguration : IEntityTypeConfiguration<AppFile>
{
    public void Configure(EntityTypeBuilder<AppFile> builder)
    {
        builder.ToTable("AppFiles");
        builder.HasKey(f => f.Id);
    }
}
