/*
 * Serves a stored application file for download by its id. The file record is loaded first, then
 * its version, then that version's application, and each lookup stops with its own not-found
 * error. Together the three records give the location on disk: storage root, application code,
 * version, optional relative folder, then file name. The handler checks only that the file exists.
 * It returns its path, a generic binary content type, the stored name and the stored modification
 * date, and it never opens the file.
 */
using System.Threading;
using System.Threading.Tasks;
using Lordaren.Apps.BackendApi;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging.AppFiles;
using Lordaren.InfraElevage.Update.Repositories;
using Microsoft.Extensions.Options;
using System.IO.Abstractions;

namespace Lordaren.InfraElevage.Update.Handlers.AppFiles;

public sealed class DownloadAppFileByIdQueryHandler : IAppFileQueryHandler<DownloadAppFileByIdQuery>
{
    private IAppFilesRepository appFilesRepository;
    private IAppVersionsRepository  appVersionsRepository;
    private IApplicationRepository applicationsRepository;
    private IFileSystem fileSystem;
    private IOptions<BackendApiSettings> settings;

    public DownloadAppFileByIdQueryHandler(IAppFilesRepository appFilesRepository, IAppVersionsRepository appVersionsRepository, IApplicationRepository applicationsRepository, IFileSystem fileSystem, IOptions<BackendApiSettings> settings)
    {
        this.appFilesRepository = appFilesRepository;
        this.appVersionsRepository = appVersionsRepository;
        this.applicationsRepository = applicationsRepository;
        this.fileSystem = fileSystem;
        this.settings = settings;
    }

    public async Task<AppFileResult> HandleAsync(DownloadAppFileByIdQuery query, CancellationToken cancellationToken)
    {
        // fichier dans la bd ?
        var appFile = await appFilesRepository.GetByIdAsync(query.Id, cancellationToken);
        // Each lookup needs the id held by the record before it, so the order file, version,
        // application cannot change.
        if (appFile == null)
            return AppFileResult.Failure(UpdateErrors.AppFile.NotFound(query.Id));

        // version mère du fichier ?
        var appVersion = await appVersionsRepository.GetByIdAsync(appFile.AppVersionId, cancellationToken);
        if (appVersion == null)
            return AppFileResult.Failure(UpdateErrors.AppVersion.NotFound(appFile.AppVersionId));

        // application mère de la version mère du fichier ?
        var application = await applicationsRepository.GetByIdAsync(appVersion.ApplicationId, cancellationToken);
        if (application == null)
            return AppFileResult.Failure(AuthErrors.Application.NotFound(appVersion.ApplicationId));

        // emplacement du fichier d'après la configuration globale du backend
        var folderNeeded = fileSystem.Path.Combine(application.Code, appVersion.Version);
        // With storage root "/upd", code "APP" and version "1.2", this gives "/upd/APP/1.2".
        var pathFolder = fileSystem.Path.Combine(settings.Value.UpdateStoragePath, folderNeeded);
        var appFilePath = fileSystem.Path.Combine(pathFolder, appFile.FileFullName);
        // A CheminRelatif of "." is treated as the version folder itself, so the name is joined
        // directly; any other value is inserted, e.g. "lib" gives "/upd/APP/1.2/lib/<name>".
        if (appFile.CheminRelatif != ".")
            appFilePath = fileSystem.Path.Combine(pathFolder, appFile.CheminRelatif, appFile.FileFullName);

        // le fichier existe bien à la hauteur de la recommandation en base de donnée ?
        var fileInfo = fileSystem.FileInfo.New(appFilePath);
        // A database row is not enough on its own: when the file is absent on disk, FileMissing is
        // returned with the probed FileInfo.
        if (!fileInfo.Exists)
            return AppFileResult.Failure(UpdateErrors.AppFile.FileMissing(query.Id, fileInfo));
        
        // The date returned is DateModif from the database record, not the file's timestamp on
        // disk.
        return AppFileResult.Success(
            appFilePath,
            "application/octet-stream",
            appFile.FileFullName,
            appFile.DateModif);
    }
}
