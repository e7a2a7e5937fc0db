using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des éléments MajIC sur EF Core.
/// </summary>
public sealed class ElementsRepository(DbContext context) : BaseRepository<Element, ElementId>(context), IElementsRepository;
