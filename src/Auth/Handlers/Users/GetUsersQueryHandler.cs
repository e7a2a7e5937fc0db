using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Lordaren.Auth.Repositories;

namespace Lordaren.InfraElevage.Auth.Handlers.Users;

/// <summary>
/// Handler d'hydratation des queries <see cref="GetUsersQuery"/>.
/// </summary>
/// <param name="userRepository">de données.</param>
/// <param name="mapper">de mapping entre DataModel et DTO.</param>
public sealed class GetUsersQueryHandler(
    IUserRepository userRepository,
    IMapper mapper
    )
    : IAppQueryHandler<GetUsersQuery, IReadOnlyCollection<UserResponse>>
{
    private readonly IUserRepository _userRepository = userRepository;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Methode de traitement.
    /// </summary>
    /// <param name="request">Query en traitement.</param>
    /// <param name="cancellationToken">Token pour gestion de l'annulation.</param>
    /// <returns><see cref="AppResult{TResult}"/></returns>
    public async Task<AppResult<IReadOnlyCollection<UserResponse>>> HandleAsync(GetUsersQuery request, CancellationToken
        cancellationToken)
    {
        // Every user is loaded without filtering or paging, so the cost grows with the number of
        // accounts.
        var result = await _userRepository.GetAllAsync(cancellationToken);
        // An empty repository yields a successful empty list, not a failure.
        return AppResult.Success(_mapper.MapList<UserResponse>(result));
    }
}
