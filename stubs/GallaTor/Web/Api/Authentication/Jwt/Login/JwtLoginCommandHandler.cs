// Remplacement écrit à partir des appelants : vérifie les identifiants et délivre le jeton JWT.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Messaging.Abstractions;
using Lordaren.Auth.Repositories;
using Lordaren.Core.Security;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace GallaTor.Web.Api.Authentication.Jwt.Login;

/// <summary>
/// Handler des commandes <see cref="JwtLoginCommand"/> : un utilisateur actif au bon mot de passe reçoit un jeton.
/// </summary>
public sealed class JwtLoginCommandHandler(IUserRepository userRepository, IOptions<JwtSettings> settings)
    : IAppCommandHandler<JwtLoginCommand, JwtSecurityToken>
{
    public async Task<AppResult<JwtSecurityToken>> HandleAsync(JwtLoginCommand command, CancellationToken cancellationToken)
    {
        var user = await userRepository.GetByLoginAsync(command.Data.Login, cancellationToken);
        if (user is null || !user.IsEnabled
            || !await userRepository.VerifyPasswordAsync(user.Id, command.Data.Password, cancellationToken))
            return AppResult.Failure<JwtSecurityToken>(AuthErrors.User.InvalidLogin());

        var jwt = settings.Value;
        return AppResult.Success(new JwtSecurityToken(
            jwt.Issuer,
            jwt.Audience,
            [new Claim(LordarenClaimTypes.IdUser, user.Id.Value.ToString()), new Claim(LordarenClaimTypes.Login, user.Login)],
            expires: DateTime.UtcNow.AddMinutes(jwt.ExpirationMinutes),
            signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt.Key)), SecurityAlgorithms.HmacSha256)));
    }
}
