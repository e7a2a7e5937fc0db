using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.StrongIds;
using Microsoft.EntityFrameworkCore;

namespace Lordaren.InfraElevage.Update.Repositories;

/// <summary>
/// Repository EF Core des fichiers des versions d'application.
/// </summary>
public sealed class AppFilesRepository(DbContext context) : BaseRepository<AppFile, AppFileId>(context), IAppFilesRepository;
