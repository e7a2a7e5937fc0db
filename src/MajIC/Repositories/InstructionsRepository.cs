using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des instructions MajIC sur EF Core.
/// </summary>
public sealed class InstructionsRepository(DbContext context) : BaseRepository<Instruction, InstructionId>(context), IInstructionsRepository;
