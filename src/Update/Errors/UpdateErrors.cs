/*
 * Factory methods for the update module's errors, grouped by subject. Each returns an Error of
 * kind NotFound, Conflict or Validation, with a code of the form Subject.Reason and a French
 * message built from the given ids, application codes, versions or file names.
 */
using System.IO.Abstractions;
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Update.StrongIds;

namespace Lordaren.InfraElevage.Update.Errors;

/// <summary>
/// Erreurs du module de mise à jour.
/// </summary>
public static class UpdateErrors
{
    /// <summary>
    /// Erreurs des versions d'application.
    /// </summary>
    public static class AppVersion
    {
        public static Error NotFound(AppVersionId id) =>
            Error.NotFound("AppVersion.NotFound", $"La version d'application {id.Value} n'existe pas.");

        /// <summary>
        /// With releaseOnly true the message reads "Aucune version publiée disponible…"; otherwise
        /// the word publiée is left out.
        /// </summary>
        public static Error NoVersionFound(ApplicationId applicationId, bool releaseOnly) =>
            Error.NotFound("AppVersion.NoVersionFound",
                $"Aucune version{(releaseOnly ? " publiée" : "")} disponible pour l'application {applicationId.Value}.");

        /// <summary>
        /// A conflict rather than a validation error: AppVersions has a unique index on application
        /// and version.
        /// </summary>
        public static Error AlreadyReferenced(string applicationCode, string version) =>
            Error.Conflict("AppVersion.AlreadyReferenced", $"La version {version} de l'application {applicationCode} est déjà référencée.");

        /// <summary>
        /// Validation errors about the version's storage folder: none found, found but empty, or
        /// lacking the entry point file.
        /// </summary>
        public static Error NoMatchingFolder(Application application, string version) =>
            Error.Validation("AppVersion.NoMatchingFolder", $"Aucun dossier de stockage pour la version {version} de l'application {application.Code}.");

        public static Error EmptyFolder(Application application, string version) =>
            Error.Validation("AppVersion.EmptyFolder", $"Le dossier de la version {version} de l'application {application.Code} est vide.");

        public static Error MissingEntryPointFile(Application application, string entryPoint) =>
            Error.Validation("AppVersion.MissingEntryPointFile", $"Le point d'entrée {entryPoint} manque dans le dossier de l'application {application.Code}.");

        /// <summary>
        /// Conflicts reported by id when the version is already in the availability state that was
        /// asked for.
        /// </summary>
        public static Error IsAlreadyAvailable(AppVersionId id) =>
            Error.Conflict("AppVersion.IsAlreadyAvailable", $"La version d'application {id.Value} est déjà disponible.");

        public static Error IsAlreadyUnavailable(AppVersionId id) =>
            Error.Conflict("AppVersion.IsAlreadyUnavailable", $"La version d'application {id.Value} est déjà indisponible.");
    }

    /// <summary>
    /// Erreurs des fichiers d'application et du programme de mise à jour.
    /// </summary>
    public static class AppFile
    {
        public static Error NotFound(AppFileId id) =>
            Error.NotFound("AppFile.NotFound", $"Le fichier d'application {id.Value} n'existe pas.");

        /// <summary>
        /// Unlike NotFound, the file record exists but its stored file is absent; the message shows
        /// only fileInfo.Name, not the full path.
        /// </summary>
        public static Error FileMissing(AppFileId id, IFileInfo fileInfo) =>
            Error.NotFound("AppFile.FileMissing", $"Le fichier d'application {id.Value} ({fileInfo.Name}) manque dans le stockage.");

        /// <summary>
        /// Same kind as FileMissing, but with no id, since the updater is not tied to a version.
        /// </summary>
        public static Error UpdaterMissing(IFileInfo fileInfo) =>
            Error.NotFound("AppFile.UpdaterMissing", $"Le programme de mise à jour {fileInfo.Name} manque dans le stockage.");
    }
}
