using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Update.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.Update.Repositories.Configurations;

/// <summary>
/// Mapping des versions d'application : une version par application et numéro, ses fichiers supprimés avec elle.
/// </summary>
public sealed class AppVersionConfiguration : IEntityTypeConfiguration<AppVersion>
{
    public void Configure(EntityTypeBuilder<AppVersion> builder)
    {
        builder.ToTable("AppVersions");
        builder.HasKey(v => v.Id);
        builder.HasIndex(v => new { v.ApplicationId, v.Version }).IsUnique();
        builder.HasOne<Application>().WithMany().HasForeignKey(v => v.ApplicationId).OnDelete(DeleteBehavior.Restrict);
        builder.HasMany(v => v.Files).WithOne().HasForeignKey(f => f.AppVersionId).OnDelete(DeleteBehavior.Cascade);
    }
}
