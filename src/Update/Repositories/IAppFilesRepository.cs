using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Accès aux fichiers des versions d'application.
/// </summary>
public interface IAppFilesRepository : IBaseRepository<AppFile, AppFileId>;
