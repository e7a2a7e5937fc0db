using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Messaging.Abstractions;

namespace Lordaren.InfraElevage.Auth.Messaging.Applications;

/// <summary>
/// Query de récupération d'une application par son identifiant.
/// </summary>
public sealed record GetApplicationByIdQuery(ApplicationId ApplicationId) : IAppQuery<ApplicationResponse>;
