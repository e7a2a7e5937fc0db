/*
 * Creates a user, either from an AD account or as a local account, after checking that the login
 * and the NomCourt value are unused. The user is inserted and its password stored inside one
 * repository transaction. That transaction is committed only when both writes succeed and is
 * rolled back if either fails. The response is mapped from the inserted data model.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;
using Microsoft.Extensions.Options;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des commandes <see cref="CreateUserCommand"/>.
/// </summary>
/// <param name="systemCredentials">Credentials du système.</param>
/// <param name="userRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class CreateUserCommandHandler(
    IOptions<SystemSettings> systemCredentials,
    IUserRepository userRepository,
    IMapper mapper
    )
    : IAppCommandHandler<CreateUserCommand, UserResponse>
{
    /// <summary>
    /// Supplies the generic password that AD accounts receive, read from SystemSettings each time a
    /// user is created.
    /// </summary>
    private readonly IOptions<SystemSettings> _systemCredentials = systemCredentials;
    private readonly IUserRepository _userRepository = userRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Méthode d'hydratation des commandes <see cref="CreateUserCommand"/>.
    /// </summary>
    /// <param name="command">Commande à traiter.</param>
    /// <param name="cancellationToken">Token d'annulation.</param>
    /// <returns><see cref="AppResult{UserResponse}"/></returns>
    public async Task<AppResult<UserResponse>> HandleAsync(CreateUserCommand command, CancellationToken
        cancellationToken)
    {
        var data = command.Data;
        if (await _userRepository.LoginExistsAsync(data.Login, cancellationToken))
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.LoginExists(data.Login));
        }

        if (await _userRepository.NomCourtExistsAsync(data.NomCourt, cancellationToken))
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.NomCourtExists(data.NomCourt));
        }

        User newUser;
        string password;

        // The branch is chosen by an exact match on "AD". Any other value, including "ad" or null,
        // produces a local user whose password is taken from the request.
        if (data.AccountType == "AD")
        {
            newUser = User.CreateFromAD(
                data.Login,
                data.Domaine,
                data.NomCourt,
                data.Nom,
                data.Prenom,
                data.CdOrganisme,
                data.AllowedOrganismes,
                data.Courriel,
                data.IdentifiantOctagri);

            // AD users get the shared configured value, because this branch never reads
            // data.Password.
            password = _systemCredentials.Value.AdGenericPassword;
        }
        else
        {
            newUser = User.Create(
                data.Login,
                data.NomCourt,
                data.Nom,
                data.Prenom,
                data.CdOrganisme,
                data.AllowedOrganismes,
                data.Courriel,
                data.IdentifiantOctagri);

            password = data.Password;
        }

        // Roles are attached to the domain object before it is inserted.
        newUser.AddToRoles(data.Roles);

        // The returned identifier must be passed to every later Commit or Rollback call for this
        // transaction.
        var trUid = _userRepository.BeginTransaction();

        var createdUser = await _userRepository.InsertGetDataModelAsync(newUser, cancellationToken);
        if (createdUser is null)
        {
            _userRepository.RollbackTransaction(trUid);
            return AppResult.Failure<UserResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newUser));
        }

        // The password is written against the id of the inserted record, so this step can only
        // follow the insert. Its failure is also reported as an Insert save error.
        if (!await _userRepository.UpdatePasswordAsync(createdUser.Id, password, cancellationToken))
        {
            _userRepository.RollbackTransaction(trUid);
            return AppResult.Failure<UserResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, newUser));
        }

        // The commit is reached only after both the insert and the password write have succeeded.
        _userRepository.CommitTransaction(trUid);

        return AppResult.Success(_mapper.Map<UserResponse>(createdUser));
    }
}
