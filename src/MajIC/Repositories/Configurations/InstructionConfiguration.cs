using Lordaren.InfraElevage.MajIC.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Lordaren.InfraElevage.MajIC.Repositories.Configurations;

/// <summary>
/// Mapping des instructions MajIC ; une instruction part avec sa table.
/// </summary>
public sealed class InstructionConfiguration : IEntityTypeConfiguration<Instruction>
{
    public void Configure(EntityTypeBuilder<Instruction> builder)
    {
        builder.ToTable("MajIC_Instructions");
        builder.HasKey(i => i.Id);
        builder.HasOne<Table>().WithMany().HasForeignKey(i => i.TableId).OnDelete(DeleteBehavior.Cascade);
    }
}
