/*
 * Serves the updater executable from a location built entirely from configuration: storage root,
 * then updater folder, then executable name. No request data takes part in the path. The work is
 * synchronous, so each result is wrapped with Task.FromResult.
 */
using System.Threading;
using Lordaren.Apps.BackendApi;
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Update.Errors;
using Lordaren.InfraElevage.Update.Messaging;
using Microsoft.Extensions.Options;
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace Lordaren.InfraElevage.Update.Handlers;

public sealed class DownloadUpdaterQueryHandler : IAppFileQueryHandler<DownloadUpdaterQuery>
{
    private IFileSystem fileSystem;
    private IOptions<BackendApiSettings> settings;

    public DownloadUpdaterQueryHandler(IFileSystem fileSystem, IOptions<BackendApiSettings> settings)
    {
        this.fileSystem = fileSystem;
        this.settings = settings;
    }

    public Task<AppFileResult> HandleAsync(DownloadUpdaterQuery request, CancellationToken cancellationToken)
    {
        var updaterDir = fileSystem.Path.Combine(settings.Value.UpdateStoragePath, settings.Value.UpdaterStorageFolder);
        var updaterPath = fileSystem.Path.Combine(updaterDir, settings.Value.UpdaterExe);
        var fileInfo = fileSystem.FileInfo.New(updaterPath);

        // A missing executable returns UpdaterMissing with the probed FileInfo.
        if (!fileInfo.Exists)
            return Task.FromResult(AppFileResult.Failure(UpdateErrors.AppFile.UpdaterMissing(fileInfo)));

        // Unlike application files, the name and date returned here come from the file system
        // (file name and last write time).
        return Task.FromResult(AppFileResult.Success(
            updaterPath,
            "application/octet-stream",
            fileInfo.Name,
            fileInfo.LastWriteTime));

    }
}
