/*
 * Deletes an element by id. The handler first loads the element so that a missing id yields a
 * not-found error. It then asks the repository to delete it, and a false result becomes a save
 * error that includes the element loaded earlier.
 */
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Repositories;
using GallaTor.Messaging.Abstractions;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.Errors;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;

namespace Lordaren.InfraElevage.MajIC.Handlers.Elements;

public sealed class DeleteElementCommandHandler : IAppCommandHandler<DeleteElementCommand>
{
    private readonly IElementsRepository elementsRepository;

    public DeleteElementCommandHandler(IElementsRepository elementsRepository)
    {
        this.elementsRepository = elementsRepository;
    }

    public async Task<AppResult> HandleAsync(DeleteElementCommand request, CancellationToken cancellationToken)
    {
        // Loading first separates "no such element" from "delete failed", and it gives the error
        // below an entity to describe.
        var elem = await elementsRepository.GetByIdAsync(request.ElemId, cancellationToken);
        if (elem == null)
        {
            return AppResult.Failure(MajIcErrors.Element.NotFound(request.ElemId));
        }

        var deleted = await elementsRepository.DeleteAsync(request.ElemId, cancellationToken);
        // The repository reports failure as false rather than by throwing, and that is turned into
        // a delete save error.
        if (!deleted)
        {
            return AppResult.Failure(DataModelErrors.SaveError(RepositoryOperations.Delete, elem, request.ElemId));
        }

        return AppResult.Success();
    }
}
