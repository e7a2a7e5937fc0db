using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobTypes;

/// <summary>
/// Suppression d'un type de job.
/// </summary>
public sealed record DeleteJobTypeCommand(JobTypeId Id) : IAppCommand;
