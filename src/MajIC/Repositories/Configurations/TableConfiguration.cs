using Lordaren.InfraElevage.MajIC.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.MajIC.Repositories.Configurations;

/// <summary>
/// Mapping des tables MajIC ; une table part avec son élément.
/// </summary>
public sealed class TableConfiguration : IEntityTypeConfiguration<Table>
{
    public void Configure(EntityTypeBuilder<Table> builder)
    {
        builder.ToTable("MajIC_Tables");
        builder.HasKey(t => t.Id);
        builder.HasOne<Element>().WithMany().HasForeignKey(t => t.ElementId).OnDelete(DeleteBehavior.Cascade);
    }
}
