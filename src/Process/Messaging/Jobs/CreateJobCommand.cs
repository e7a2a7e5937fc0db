using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Création d'un job par l'utilisateur donné.
/// </summary>
public sealed record CreateJobCommand(JobRequest Data, UserId? UserId) : IAppCommand<JobResponse>;
