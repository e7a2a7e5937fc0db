using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des instructions MajIC.
/// </summary>
public interface IInstructionsRepository : IBaseRepository<Instruction, InstructionId>;
