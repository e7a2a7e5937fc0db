using GallaTor.Authorization.DTOs;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Applications;

/// <summary>
/// Query de récupération de toutes les applications.
/// </summary>
public sealed record GetApplicationsQuery() : IAppQuery<IReadOnlyCollection<ApplicationResponse>>;
