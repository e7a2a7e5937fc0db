/*
 * Registers a new version of an application from files already placed in the update storage
 * folder. The request must have a user, a known application code and no existing row for the same
 * application and version. The version folder must resolve inside the storage root, exist and hold
 * at least one file. The entry point must resolve inside that folder and exist. Only then is an
 * AppVersion built from the folder and its file list, inserted, and the saved record mapped to the
 * response.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lordaren.Apps.BackendApi;
using Lordaren.Auth.Repositories;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Extensions;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging.AppVersions;
using Lordaren.InfraElevage.Update.Repositories;
using Microsoft.Extensions.Options;
using System.IO.Abstractions;

namespace Lordaren.InfraElevage.Update.Handlers.AppVersions;

public sealed class RegisterAppVersionCommandHandler : IAppCommandHandler<RegisterAppVersionCommand, AppVersionResponse>
{
    private IAppVersionsRepository appVersionsRepository;
    private IApplicationRepository applicationRepository;
    private IOptions<BackendApiSettings> settings;
    private IFileSystem fileSystem;
    private IMapper mapper;

    public RegisterAppVersionCommandHandler(IAppVersionsRepository appVersionsRepository, IApplicationRepository applicationRepository, IOptions<BackendApiSettings> settings, IFileSystem fileSystem, IMapper mapper)
    {
        this.appVersionsRepository = appVersionsRepository;
        this.applicationRepository = applicationRepository;
        this.settings = settings;
        this.fileSystem = fileSystem;
        this.mapper = mapper;
    }

    public async Task<AppResult<AppVersionResponse>> HandleAsync(RegisterAppVersionCommand command, CancellationToken cancellationToken)
    {
        var rq = command.Data;

        var user = command.UserId;
        // Checked before any repository call, so a request without a user id never reaches the
        // database.
        if (user == null)
            return AppResult.Failure<AppVersionResponse>(AuthErrors.User.NoUser());
        
        // application existe ?
        var application = await applicationRepository.GetByCodeAsync(rq.ApplicationCode, cancellationToken);
        if (application == null)
            return AppResult.Failure<AppVersionResponse>(AuthErrors.Application.NotFound(rq.ApplicationCode));

        // The null-forgiving operator only quiets the compiler; the return above already
        // guarantees application is set.
        var appId = application!.Id;

        // version existe ?
        var appver = await appVersionsRepository.GetByAppAndVersionAsync(appId, rq.Version, cancellationToken);
        // A second registration of the same application and version is refused before the disk is
        // touched.
        if (appver != null)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.AlreadyReferenced(rq.ApplicationCode, rq.Version));

        // le répertoire correspondant est la ?
        var folderNeeded = fileSystem.Path.Combine(rq.ApplicationCode, rq.Version);
        var pathFolder = fileSystem.Path.Combine(settings.Value.UpdateStoragePath, folderNeeded);
        // Code and version come from the request, so a value such as "../other" could point
        // outside the storage root. Such paths get the same error as a missing folder.
        if (!IsInsideFolder(settings.Value.UpdateStoragePath, pathFolder))
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.NoMatchingFolder(application, rq.Version));

        var directory = fileSystem.DirectoryInfo.New(pathFolder);
        if (!directory.Exists)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.NoMatchingFolder(application, rq.Version));

        // The search covers all subdirectories, so a folder whose files sit only in subfolders
        // still counts as non-empty.
        var files = directory.ListFiles("*.*", SearchOption.AllDirectories);
        if (files.Count == 0)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.EmptyFolder(application, rq.Version));

        // entrypoint cohérant ?
        var pathEntryPoint = fileSystem.Path.Combine(pathFolder, rq.EntryPoint);
        // The entry point must lie strictly inside the version folder. An empty or "." entry point
        // resolves to the folder itself and fails here, because IsInsideFolder demands a longer
        // path.
        if (!IsInsideFolder(pathFolder, pathEntryPoint))
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.MissingEntryPointFile(application, rq.EntryPoint));

        var fileInfo = fileSystem.FileInfo.New(pathEntryPoint);
        if (!fileInfo.Exists)
            return AppResult.Failure<AppVersionResponse>(UpdateErrors.AppVersion.MissingEntryPointFile(application, rq.EntryPoint));


        // On ajoute dans la table des versions et ses fichiers
        var newAppVersion = AppVersion.Create(application, rq.Version, true, rq.EntryPoint, directory, files);
        var res = await appVersionsRepository.InsertGetDataModelAsync(newAppVersion, user, cancellationToken);
        // A null from the insert is reported as an Insert save error for the entity built just
        // above.
        if (res == null)
            return AppResult.Failure<AppVersionResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newAppVersion));

        return AppResult.Success(mapper.Map<AppVersionResponse>(res));
    }

    /// <summary>
    /// Returns true only when path, once made absolute, is a strict descendant of baseFolder.
    /// Combining with "." and calling GetFullPath normalises the root, and the trailing separator
    /// keeps "/upd/APP" from accepting "/upd/APPX/f". Case is ignored. Example: with base "/upd",
    /// the path "/upd/APP/../../etc" resolves to "/etc" and is rejected. The path "/upd" is also
    /// rejected, since it is shorter than the root "/upd/".
    /// </summary>
    private bool IsInsideFolder(string baseFolder, string path)
    {
        var root = fileSystem.Path.GetFullPath(fileSystem.Path.Combine(baseFolder, "."));
        if (!root.EndsWith(fileSystem.Path.DirectorySeparatorChar) && !root.EndsWith(fileSystem.Path.AltDirectorySeparatorChar))
            root += fileSystem.Path.DirectorySeparatorChar;

        var full = fileSystem.Path.GetFullPath(path);
        return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
}
