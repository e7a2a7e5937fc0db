using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.JobSchedules;

/// <summary>
/// Création d'une programmation de job par l'utilisateur donné.
/// </summary>
public sealed record CreateJobScheduleCommand(JobScheduleCreateRequest Data, UserId? UserId) : IAppCommand<JobScheduleResponse>;
