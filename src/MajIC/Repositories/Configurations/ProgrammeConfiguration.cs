using Lordaren.InfraElevage.MajIC.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.MajIC.Repositories.Configurations;

/// <summary>
/// Mapping des programmes MajIC, clé donnée par l'appelant.
/// </summary>
public sealed class ProgrammeConfiguration : IEntityTypeConfiguration<Programme>
{
    public void Configure(EntityTypeBuilder<Programme> builder)
    {
        builder.ToTable("MajIC_Programmes");
        builder.HasKey(p => p.Id);
    }
}
