// Remplacement écrit à partir des appelants : instruction de mise à jour d'un fichier.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Fichier à télécharger (nouveau ou changé, par <c>/appfiles/{FileId}</c>) ou à supprimer chez le client.
/// </summary>
public sealed record UpdateFileInstructionDto
{
    public const string Download = "Download";
    public const string Remove = "Remove";

    public string Action { get; init; } = Download;
    public string CheminRelatif { get; init; } = ".";
    public string FileFullName { get; init; } = string.Empty;
    public int? FileId { get; init; }
    public string? Hash { get; init; }
    public long? Size { get; init; }
}
