using GallaTor.Authorization.DTOs;
using GallaTor.Authorization.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des queries <see cref="GetUserByIdQuery"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class GetUserByIdQueryHandler(
    IUserRepository userRepository,
    IMapper mapper
    )
    : IAppQueryHandler<GetUserByIdQuery, UserResponse>
{
    private readonly IUserRepository _userRepository = userRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Methode de traitement.
    /// </summary>
    /// <param name="query">Query en traitement.</param>
    /// <param name="cancellationToken">Token pour gestion de l'annulation.</param>
    /// <returns><see cref="AppResult{TResult}"/></returns>
    public async Task<AppResult<UserResponse>> HandleAsync(GetUserByIdQuery query, CancellationToken
        cancellationToken)
    {
        // A missing user yields a not-found failure carrying the requested id, never a success
        // with an empty body.
        var user = await _userRepository.GetByIdAsync(query.UserId, cancellationToken);
        if (user is null)
        {
            return AppResult.Failure<UserResponse>(AuthErrors.User.NotFound(query.UserId));
        }

        // The repository record is mapped to the response shape so the data model is not returned
        // to callers.
        return AppResult.Success(_mapper.Map<UserResponse>(user));
    }
}
