// Remplacement écrit à partir des appelants : fichier installé chez le client.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Fichier installé chez le client, relatif au dossier d'installation (« . » à sa racine).
/// </summary>
public sealed record ClientFileDto
{
    public string CheminRelatif { get; init; } = ".";
    public string FileFullName { get; init; } = string.Empty;
    /// <summary>
    /// SHA-256 du contenu, en hexadécimal.
    /// </summary>
    public string Hash { get; init; } = string.Empty;
}
