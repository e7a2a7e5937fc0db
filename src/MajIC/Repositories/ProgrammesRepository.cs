using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des programmes MajIC sur EF Core.
/// </summary>
public sealed class ProgrammesRepository(DbContext context) : BaseRepository<Programme, ProgrammeId>(context), IProgrammesRepository;
