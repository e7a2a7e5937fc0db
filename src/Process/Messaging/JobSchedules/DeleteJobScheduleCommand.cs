using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobSchedules;

/// <summary>
/// Suppression d'une programmation de job.
/// </summary>
public sealed record DeleteJobScheduleCommand(JobScheduleId Id) : IAppCommand;
