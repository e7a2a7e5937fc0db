/*
 * Changes a user's password after a chain of checks. The user must exist and must not be the
 * "system" login or an AD account. The caller must supply the current password, and the new
 * password must match its confirmation and differ from the old one. Only then is the new password
 * written through the repository.
 */
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des commandes <see cref="ChangeUserPasswordCommand"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
public sealed class ChangeUserPasswordCommandHandler(
    IUserRepository userRepository
    )
    : IAppCommandHandler<ChangeUserPasswordCommand>
{
    private readonly IUserRepository _userRepository = userRepository;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="ChangeUserPasswordCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult"/></returns>
    public async Task<AppResult> HandleAsync(ChangeUserPasswordCommand command, CancellationToken
        cancellationToken)
    {
        var data = command.Data;
        var user = await _userRepository.GetByIdAsync(command.Id, cancellationToken);
        if (user is null)
        {
            return AppResult.Failure(AuthErrors.User.NotFound(command.Id));
        }

        // Both comparisons are exact, case-sensitive string matches, so only the literal values
        // "system" and "AD" are refused here.
        if (user.Login == "system"
            || user.AccountType == "AD")
        {
            return AppResult.Failure(AuthErrors.User.PasswordChangeForbidden(command.Id));
        }

        // The old password is verified before the new one is examined. A wrong current password is
        // therefore reported even when the new values are also invalid.
        if (!await _userRepository.VerifyPasswordAsync(user.Id, data.OldPassword, cancellationToken))
        {
            return AppResult.Failure(AuthErrors.User.BadCredentials(command.Id));
        }

        if (data.NewPassword != data.ConfirmPassword)
        {
            return AppResult.Failure(AuthErrors.User.NewPasswordMismatch(command.Id));
        }

        // This is a plain string comparison made after verification. For example, old "abc" and
        // new "abc" fail here even though the confirmation matched.
        if (data.NewPassword == data.OldPassword)
        {
            return AppResult.Failure(
                AuthErrors.User.PasswordMustBeDifferent(command.Id));
        }

        if (!await _userRepository.UpdatePasswordAsync(user.Id, data.NewPassword, cancellationToken))
        {
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Update, user, command.Id));
        }

        return AppResult.Success();
    }
}
