/*
 * Builds the NotFound errors for each MajIC entity. The error code is the entity name followed by
 * ".NotFound", and the message quotes the missing id.
 */
using GallaTor.Domain.Errors;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Errors;

/// <summary>
/// Erreurs des programmes, éléments, tables et instructions MajIC.
/// </summary>
public static class MajIcErrors
{
    public static class Programme
    {
        /// <summary>
        /// The programme's Value goes into the message as is, e.g. "Le programme X n'existe pas."
        /// for an id X.
        /// </summary>
        public static Error NotFound(ProgrammeId id) => Error.NotFound("Programme.NotFound", $"Le programme {id.Value} n'existe pas.");
    }

    public static class Element
    {
        public static Error NotFound(ElementId id) => Error.NotFound("Element.NotFound", $"L'élément {id.Value} n'existe pas.");
    }

    public static class ProgElement
    {
        /// <summary>
        /// The composite id yields both parts, so the message names the element and the programme
        /// it was expected under.
        /// </summary>
        public static Error NotFound(ProgElementId id) =>
            Error.NotFound("ProgElement.NotFound", $"L'élément {id.ElemId.Value} n'est pas rattaché au programme {id.ProgId.Value}.");
    }

    public static class Table
    {
        public static Error NotFound(TableId id) => Error.NotFound("Table.NotFound", $"La table {id.Value} n'existe pas.");
    }

    public static class Instruction
    {
        public static Error NotFound(InstructionId id) => Error.NotFound("Instruction.NotFound", $"L'instruction {id.Value} n'existe pas.");
    }
}
