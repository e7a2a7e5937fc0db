// Remplacement écrit à partir des appelants : demande d'un jeton JWT.
using System.IdentityModel.Tokens.Jwt;
using GallaTor.Domain.Authentication.DTOs;
using GallaTor.Messaging.Abstractions;

namespace GallaTor.Web.Api.Authentication.Jwt.Login;

/// <summary>
/// Commande d'authentification renvoyant un jeton JWT.
/// </summary>
public sealed record JwtLoginCommand(LoginRequest Data) : IAppCommand<JwtSecurityToken>;
