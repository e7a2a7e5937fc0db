/*
 * Updates an existing element from the command's request data on behalf of the calling user. The
 * order is: check the user, load the element by id, apply the title, the position and the
 * parameters to that loaded entity, then save it once. Saving returns a data model, which is
 * mapped to the response. A missing user, a missing element and a null save result each end in
 * their own failure.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;

namespace Lordaren.InfraElevage.MajIC.Handlers.Elements;

public sealed class UpdateElementCommandHandler : IAppCommandHandler<UpdateElementCommand, ElementResponse>
{
    private readonly IElementsRepository elementsRepository;
    private readonly IMapper mapper;

    public UpdateElementCommandHandler(IElementsRepository elementsRepository, IMapper mapper)
    {
        this.elementsRepository = elementsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<ElementResponse>> HandleAsync(UpdateElementCommand command, CancellationToken cancellationToken)
    {
        var request = command.Data;
        var userId = command.UserId;
        // The user is checked before any load, and the user id is later passed to the save.
        if (userId == null)
        {
            return AppResult.Failure<ElementResponse>(GallaTor.Authorization.Errors.AuthErrors.User.NoUser());
        }

        // The element is loaded here, so the changes below are applied to the stored state rather
        // than to a new object.
        var element = await elementsRepository.GetByIdAsync(command.ElemId, cancellationToken);

        if (element == null)
        {
            return AppResult.Failure<ElementResponse>(MajIcErrors.Element.NotFound(command.ElemId));
        }

        // Unlike creation, this path has no branch on panel type: the parameter update runs for
        // every element. The three updates only change the in-memory entity, and nothing is
        // written until the save below.
        element.UpdateTitre(request.Titre);
        element.UpdatePosition(request.NumColonne, request.NumLigne);
        element.UpdateParametrage(request.Description, request.ProcDebut, request.ProcFin, (ModeRechargement)request.ModeRechargement, request.BDProcDebut, request.BDProcFin);

        // This single save writes all three changes together.
        var updated = await elementsRepository.UpdateGetDataModelAsync(element, userId, cancellationToken);

        // A null result means the save failed, and the error reports the modified element together
        // with its id.
        if (updated == null)
        {
            return AppResult.Failure<ElementResponse>(DataModelErrors.SaveError(RepositoryOperations.Update, element, command.ElemId));
        }

        return AppResult.Success(mapper.Map<ElementResponse>(updated));
    }
}
