/*
 * Builds the Process domain errors as Error values, grouped by job, job type, job type info and
 * job schedule. Each method puts the given identifier's Value into a French message under a fixed
 * code. Missing items use Error.NotFound and state clashes use Error.Conflict.
 */
using GallaTor.Domain.Errors;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Errors;

/// <summary>
/// Erreurs du domaine Process.
/// </summary>
public static class ProcessErrors
{
    /// <summary>
    /// Erreurs des jobs.
    /// </summary>
    public static class Job
    {
        public static Error NotFound(JobId id) =>
            Error.NotFound("Process.Job.NotFound", $"Le job {id.Value} n'existe pas.");

        /// <summary>
        /// startTime is written with the round-trip "O" format, which keeps the date, the time with
        /// fractional seconds and any offset.
        /// </summary>
        public static Error AlreadyStarted(JobId id, DateTime startTime) =>
            Error.Conflict("Process.Job.AlreadyStarted", $"Le job {id.Value} a déjà été pris en charge le {startTime:O}.");

        public static Error NotStarted(JobId id) =>
            Error.Conflict("Process.Job.NotStarted", $"Le job {id.Value} n'a pas démarré.");

        /// <summary>
        /// endTime uses the same round-trip "O" format as AlreadyStarted.
        /// </summary>
        public static Error AlreadyFinished(JobId id, DateTime endTime) =>
            Error.Conflict("Process.Job.AlreadyFinished", $"Le job {id.Value} est déjà terminé depuis le {endTime:O}.");

        /// <summary>
        /// Reported as a conflict because the job exists but has already started.
        /// </summary>
        public static Error ActiveJobCancellationNotImplemented(JobId id) =>
            Error.Conflict("Process.Job.ActiveJobCancellationNotImplemented",
                $"Le job {id.Value} a démarré : l'abandon d'un job en cours n'est pas pris en charge.");
    }

    /// <summary>
    /// Erreurs des types de jobs.
    /// </summary>
    public static class JobType
    {
        public static Error NotFound(JobTypeId id) =>
            Error.NotFound("Process.JobType.NotFound", $"Le type de job {id.Value} n'existe pas.");

        /// <summary>
        /// The code is Process.JobType.IsUsed, not the method name, so any caller matching on the
        /// code needs that exact string.
        /// </summary>
        public static Error IsUsedCantDelete(JobTypeId id) =>
            Error.Conflict("Process.JobType.IsUsed", $"Le type de job {id.Value} est utilisé par un job ou une programmation : suppression impossible.");
    }

    /// <summary>
    /// Erreurs des informations de types de jobs.
    /// </summary>
    public static class JobTypeInfo
    {
        /// <summary>
        /// The code differs from JobType.NotFound, so a missing info can be told apart from a
        /// missing type.
        /// </summary>
        public static Error NotFound(JobTypeId id) =>
            Error.NotFound("Process.JobTypeInfo.NotFound", $"Aucune information pour le type de job {id.Value}.");
    }

    /// <summary>
    /// Erreurs des programmations de jobs.
    /// </summary>
    public static class JobSchedule
    {
        public static Error NotFound(JobScheduleId id) =>
            Error.NotFound("Process.JobSchedule.NotFound", $"La programmation de job {id.Value} n'existe pas.");

        /// <summary>
        /// Together with IsAlreadyInactive, this covers a request to set a schedule to the state it
        /// already has.
        /// </summary>
        public static Error IsAlreadyActive(JobScheduleId id) =>
            Error.Conflict("Process.JobSchedule.IsAlreadyActive", $"La programmation de job {id.Value} est déjà active.");

        public static Error IsAlreadyInactive(JobScheduleId id) =>
            Error.Conflict("Process.JobSchedule.IsAlreadyInactive", $"La programmation de job {id.Value} est déjà inactive.");
    }
}
