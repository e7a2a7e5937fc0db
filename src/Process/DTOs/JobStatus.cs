namespace Lordaren.InfraElevage.Process.DTOs;

/// <summary>
/// États successifs d'un job.
/// </summary>
public enum JobStatus
{
    /// <summary>En attente de traitement.</summary>
    Waiting = 0,
    /// <summary>Démarré par un JobRunner.</summary>
    Started = 1,
    /// <summary>Terminé.</summary>
    Finished = 2,
    /// <summary>Abandonné avant son démarrage.</summary>
    Aborted = 3
}
