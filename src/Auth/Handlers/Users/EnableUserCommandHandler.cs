/*
 * Sets a user's enabled state from the command. It loads the user, hands the IsEnabled value to
 * Activate unchanged (true or false), saves the user and returns it mapped to a UserResponse.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des commandes <see cref="EnableUserCommand"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class EnableUserCommandHandler(
    IUserRepository userRepository,
    IMapper mapper
    )
    : IAppCommandHandler<EnableUserCommand, UserResponse>
{
    private readonly IUserRepository _userRepository = userRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="EnableUserCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult{UserResponse}"/></returns>
    public async Task<AppResult<UserResponse>> HandleAsync(EnableUserCommand command, CancellationToken
        cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(command.Id, cancellationToken);
        if (user is null)
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.NotFound(command.Id));
        }

        // Nothing compares the current state with the requested one, so a user already in that
        // state is still saved again.
        user.Activate(command.IsEnabled);

        // A null return means the update did not persist. The error includes the user and the
        // command id.
        var result = await _userRepository.UpdateGetDataModelAsync(user, cancellationToken);
        if (result is null)
        {
            return AppResult.Failure<UserResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, user,
                command.Id));
        }

        // The response is mapped from the data model the repository returned after the update.
        return AppResult.Success(_mapper.Map<UserResponse>(result));
    }
}
