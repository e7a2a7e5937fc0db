using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.StrongIds;

namespace Lordaren.InfraElevage.Process.Messaging.Jobs;

/// <summary>
/// Abandon d'un job non démarré, par l'utilisateur dont le login est donné.
/// </summary>
public sealed record AbortJobCommand(JobId JobId, string? UserLogin) : IAppCommand<JobResponse>;
