/*
 * Creates an element from the command's request data for the calling user and returns it as an
 * `ElementResponse`. The handler stops early when the command has no user id. It then builds
 * either a title element or a full element, depending on the request's panel type. The element is
 * inserted through the repository, and the data model returned by that insert is mapped to the
 * response. A null result from the insert becomes a save-error failure.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;

namespace Lordaren.InfraElevage.MajIC.Handlers.Elements;

public sealed class CreateElementCommandHandler : IAppCommandHandler<CreateElementCommand, ElementResponse>
{
    private readonly IElementsRepository elementsRepository;
    private readonly IMapper mapper;

    public CreateElementCommandHandler(IElementsRepository elementsRepository, IMapper mapper)
    {
        this.elementsRepository = elementsRepository;
        this.mapper = mapper;
    }

    public async Task<AppResult<ElementResponse>> HandleAsync(CreateElementCommand command, CancellationToken cancellationToken)
    {
        var request = command.Data;
        var userId = command.UserId;
        // The user check comes first, so no element is built or inserted for an anonymous command;
        // the user id is also passed on to the insert.
        if (userId == null)
        {
            return AppResult.Failure<ElementResponse>(GallaTor.Authorization.Errors.AuthErrors.User.NoUser());
        }

        Element element;

        // A title panel is built only from the title, column and row, so the description,
        // procedure, reload-mode and database fields of the request are ignored in that branch.
        if (request.TypePanel == Element.TypeTitre)
        {
            element = Element.CreateTitre(request.Titre, request.NumColonne, request.NumLigne);
        }
        else
        {
            // The request carries the reload mode as a number, which is cast to the
            // `ModeRechargement` enum here.
            var modeRechargement = (ModeRechargement)request.ModeRechargement;
            element = Element.CreateElement(request.Titre, request.NumColonne, request.NumLigne, request.Description, request.ProcDebut, request.ProcFin, modeRechargement, request.BDProcDebut, request.BDProcFin);
        }
        var inserted = await elementsRepository.InsertGetDataModelAsync(element, userId, cancellationToken);

        // A null insert result is treated as a failed save and reported with the unsaved element.
        if (inserted == null)
        {
            return AppResult.Failure<ElementResponse>(DataModelErrors.SaveError(RepositoryOperations.Insert, element));
        }

        return AppResult.Success(mapper.Map<ElementResponse>(inserted));
    }
}
