/*
 * Answers an update check from an installed client and issues an encrypted start token. The
 * application is resolved by code. When the request has a non-empty RequestId, the latest version
 * is fetched and the client's file list is compared with the server's through
 * UpdateHelper.BuildUpdates. That step fills the update list, the version and the full entry-point
 * path. Every successful response carries a token built from the mapped application and a
 * configured password, encrypted with the configured key. The endpoints returned are derived from
 * the request's base URI.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using Lordaren.Apps.BackendApi;
using Lordaren.Auth.Repositories;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Update.Errors;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Cryptography;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using GallaTor.Update;
using Lordaren.InfraElevage.Update.Messaging;
using Lordaren.InfraElevage.Update.Repositories;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Linq;
using System.IO.Abstractions;
using System.Text.Json;

namespace Lordaren.InfraElevage.Update.Handlers;

public sealed class UpdateCheckCommandHandler : IAppCommandHandler<UpdateCheckCommand, UpdateCheckResponse>
{
    private IAppVersionsRepository appVersionsRepository;
    private IApplicationRepository applicationRepository;
    private IOptions<SystemSettings> sysSettings;
    private IOptions<BackendApiSettings> settings;
    private IFileSystem fileSystem;
    private IMapper mapper;

    public UpdateCheckCommandHandler(
        IAppVersionsRepository appVersionsRepository, 
        IApplicationRepository applicationRepository, 
        IOptions<SystemSettings> sysSettings, 
        IOptions<BackendApiSettings> settings, 
        IFileSystem fileSystem, 
        IMapper mapper)
    {
        this.appVersionsRepository = appVersionsRepository;
        this.applicationRepository = applicationRepository;
        this.sysSettings = sysSettings;
        this.settings = settings;
        this.fileSystem = fileSystem;
        this.mapper = mapper;
    }

    public async Task<AppResult<UpdateCheckResponse>> HandleAsync(UpdateCheckCommand command, CancellationToken cancellationToken)
    {
        var request = command.Data;
        var application = await applicationRepository.GetByCodeAsync(request.ApplicationCode, cancellationToken);
        if (application == null)
            return AppResult.Failure<UpdateCheckResponse>(AuthErrors.Application.NotFound(request.ApplicationCode));

        var appId = application!.Id;
        // These defaults are what the response carries when RequestId is empty: no update needed,
        // empty version and exe path, and a null update list.
        var needsUpdate = false;
        var version = string.Empty;
        var appExePath = string.Empty;
        IReadOnlyCollection<UpdateFileInstructionDto>? resUpdates = null;

        // An empty RequestId skips the version lookup and file comparison, so such a call returns
        // only application data and the token.
        if (request.RequestId != Guid.Empty)
        {
            // 2. Trouver la version correspondante
            var latestVersion = await appVersionsRepository.GetLatestByAppIdAsync(appId, request.ReleaseOnly, cancellationToken);
            // A known application with no version matching ReleaseOnly is a failure, and no token
            // is issued.
            if (latestVersion == null)
                return AppResult.Failure<UpdateCheckResponse>(UpdateErrors.AppVersion.NoVersionFound(appId, request.ReleaseOnly));

            // Exceptions from the comparison, the mapping or the path join become an
            // ExceptionOccured failure instead of leaving the handler.
            try
            {
                // 3. Comparer les fichiers (côté serveur)
                var updates = UpdateHelper.BuildUpdates(request.Files, latestVersion.Files);
                // Updates is mapped only when there are differences. With none, Updates stays null
                // and NeedsUpdate stays false, but the version and exe path are still filled.
                if (updates.Any())
                {
                    needsUpdate = true;
                    resUpdates = mapper.MapList<UpdateFileInstructionDto>(updates);
                }

                version = latestVersion.Version;
                // The exe path is built from the client's own install path; on Windows,
                // "C:\Apps\X" with entry point "bin\x.exe" gives "C:\Apps\X\bin\x.exe".
                appExePath = fileSystem.Path.Combine(request.AppBaseInstallPath, latestVersion.EntryPoint);
            }
            catch (Exception ex)
            {
                return AppResult.Failure<UpdateCheckResponse>(ApplicationErrors.ExceptionOccured(ex));
            }
        }

        // 4. Encrypter la responce
        var dataStr = JsonSerializer.Serialize(new StartTokenResponse(mapper.Map<ApplicationResponse>(application), sysSettings.Value.AdGenericPassword));
        // Besides the configured key, the encryption takes the application code, RequestId and
        // install path from this request.
        var encrypted = CryptoHelper.Encrypt(dataStr, settings.Value.StartTokenKey, request.ApplicationCode, request.RequestId, request.AppBaseInstallPath);
        // Both endpoints are plain string concatenation, so a base URI ending in "/" yields a
        // double slash before "updater" and "appfiles".
        return AppResult.Success(new UpdateCheckResponse()
        {
            NeedsUpdate = needsUpdate,
            ApplicationName = application.Nom,
            Version = version,
            ApplicationExe = appExePath,
            Updates = resUpdates,
            StartToken = encrypted,
            UpdaterEndpoint = command.HttpBaseUri + "/updater",
            FilesEndpoint = command.HttpBaseUri + "/appfiles",
            UpdaterExe = settings.Value.UpdaterExe
        });
    }
}
