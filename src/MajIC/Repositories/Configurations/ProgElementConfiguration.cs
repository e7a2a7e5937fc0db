using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.MajIC.Repositories.Configurations;

/// <summary>
/// Mapping des rattachements : la clé (programme, élément) est stockée en une colonne « programme|élément »,
/// à côté des deux clés étrangères ; un rattachement part avec son programme ou son élément.
/// </summary>
public sealed class ProgElementConfiguration : IEntityTypeConfiguration<ProgElement>
{
    public void Configure(EntityTypeBuilder<ProgElement> builder)
    {
        builder.ToTable("MajIC_ProgElements");
        builder.HasKey(pe => pe.Id);
        builder.Property(pe => pe.Id).HasConversion(id => ToColumn(id), value => FromColumn(value));
        builder.HasOne<Programme>().WithMany().HasForeignKey(pe => pe.ProgId).OnDelete(DeleteBehavior.Cascade);
        builder.HasOne<Element>().WithMany().HasForeignKey(pe => pe.ElemId).OnDelete(DeleteBehavior.Cascade);
        builder.HasIndex(pe => pe.ProgId);
    }

    private static string ToColumn(ProgElementId id) => $"{id.ProgId.Value}|{id.ElemId.Value}";

    private static ProgElementId FromColumn(string value)
    {
        var separator = value.LastIndexOf('|');
        return new ProgElementId(new ProgrammeId(value[..separator]), new ElementId(int.Parse(value[(separator + 1)..])));
    }
}
