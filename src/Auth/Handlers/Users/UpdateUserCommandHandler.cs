/*
 * Updates a user's profile and roles. It checks the requested NomCourt using the overload that
 * also receives the user id, then loads the user, applies the new values through Update, saves,
 * and maps the stored result to a UserResponse.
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
/// Handler d'hydratation des commandes <see cref="UpdateUserCommand"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class UpdateUserCommandHandler(
    IUserRepository userRepository,
    IMapper mapper
    )
    : IAppCommandHandler<UpdateUserCommand, UserResponse>
{
    private readonly IUserRepository _userRepository = userRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="UpdateUserCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult{UserResponse}"/></returns>
    public async Task<AppResult<UserResponse>> HandleAsync(UpdateUserCommand command, CancellationToken
        cancellationToken)
    {
        var data = command.Data;
        // This runs before the lookup, so an unknown id with a clashing NomCourt returns
        // NomCourtExists, not NotFound.
        if (await _userRepository.NomCourtExistsAsync(data.NomCourt, command.Id, cancellationToken))
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.NomCourtExists(data.NomCourt));
        }

        var user = await _userRepository.GetByIdAsync(command.Id, cancellationToken);
        if (user is null)
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.NotFound(command.Id));
        }

        // Login, account type and password are not among the values passed here, so this command
        // cannot change them. Roles are passed together with the profile fields in one call.
        user.Update(
            data.NomCourt,
            data.Nom,
            data.Prenom,
            data.CdOrganisme,
            data.AllowedOrganismes,
            data.Courriel,
            data.IdentifiantOctagri,
            data.Roles);

        // A null result from the update is turned into a save error carrying the user and its id.
        var result = await _userRepository.UpdateGetDataModelAsync(user, cancellationToken);
        if (result is null)
        {
            return AppResult.Failure<UserResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, user,
                command.Id));
        }

        return AppResult.Success(_mapper.Map<UserResponse>(result));
    }
}
