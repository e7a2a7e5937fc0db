/*
 * Domain model of a SQL instruction attached to a table. Create fixes the table and then delegates
 * every other field to UpdateParametrage, which edits reuse.
 */
using GallaTor.Domain.DataModels;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.DataModels;

/// <summary>
/// Instruction SQL de rechargement d'une table MajIC.
/// </summary>
public sealed class Instruction : BaseDataModel<InstructionId>
{
    /// <summary>
    /// The private constructor leaves Create as the only way to build an instruction.
    /// </summary>
    private Instruction() { }

    public TableId TableId { get; private set; } = default!;
    public ConnexionRechargement DbConnexion { get; private set; }
    public string SqlText { get; private set; } = string.Empty;
    public int Ordre { get; private set; }
    public bool AvecDepartement { get; private set; }
    public string? Departement { get; private set; }
    public int TimeOut { get; private set; }

    public static Instruction Create(TableId tableId, ConnexionRechargement connexion, string sqlText, int ordre,
        bool avecDepartement, string? departement, int timeOut)
    {
        var instruction = new Instruction { TableId = tableId };
        instruction.UpdateParametrage(connexion, sqlText, ordre, avecDepartement, departement, timeOut);
        return instruction;
    }

    /// <summary>
    /// TableId is not a parameter, so an instruction stays attached to the table given at creation.
    /// </summary>
    public void UpdateParametrage(ConnexionRechargement connexion, string sqlText, int ordre, bool avecDepartement,
        string? departement, int timeOut) =>
        (DbConnexion, SqlText, Ordre, AvecDepartement, Departement, TimeOut) =
        (connexion, sqlText, ordre, avecDepartement, departement, timeOut);
}
