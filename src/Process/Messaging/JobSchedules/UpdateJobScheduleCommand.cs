using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.JobSchedules;

/// <summary>
/// Modification d'une programmation de job par l'utilisateur donné.
/// </summary>
public sealed record UpdateJobScheduleCommand(JobScheduleId Id, JobScheduleUpdateRequest Data, UserId? UserId) : IAppCommand<JobScheduleResponse>;
