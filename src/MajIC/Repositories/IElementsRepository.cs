using GallaTor.Domain.Repositories;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Repositories;

/// <summary>
/// Accès des éléments MajIC.
/// </summary>
public interface IElementsRepository : IBaseRepository<Element, ElementId>;
