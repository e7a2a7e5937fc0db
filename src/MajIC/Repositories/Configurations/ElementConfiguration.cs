/*
 * Maps the Element entity to the MajIC_Elements table, keyed by Id; the table and
 * programme-element mappings point their foreign keys at this key with cascade delete.
 */
using Lordaren.InfraElevage.MajIC.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.MajIC.Repositories.Configurations;

/// <summary>
/// Mapping des éléments MajIC.
/// </summary>
public sealed class ElementConfiguration : IEntityTypeConfiguration<Element>
{
    public void Configure(EntityTypeBuilder<Element> builder)
    {
        builder.ToTable("MajIC_Elements");
        builder.HasKey(e => e.Id);
    }
}
