/*
 * Link between a programme and an element, identified by the pair of their ids.
 */
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Rattachement d'un élément à un programme.
/// </summary>
public sealed class ProgElement : BaseDataModel<ProgElementId>
{
    private ProgElement() { }

    public ProgrammeId ProgId { get; private set; } = default!;
    public ElementId ElemId { get; private set; } = default!;

    /// <summary>
    /// The Id is built from the same two ids the link stores, so Id, ProgId and ElemId agree, and
    /// nothing changes them afterwards.
    /// </summary>
    public static ProgElement Create(ProgrammeId progId, ElementId elemId) =>
        new() { Id = new ProgElementId(progId, elemId), ProgId = progId, ElemId = elemId };
}
