using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypes;

/// <summary>
/// Création ou modification d'un type de job sous l'identifiant donné.
/// </summary>
public sealed record PutJobTypeCommand(JobTypeId Id, JobTypeRequest Data) : IAppCommand<JobTypeResponse>;
