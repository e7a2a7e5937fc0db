// Remplacement écrit à partir des appelants : comparaison des fichiers du client avec ceux d'une version.
using GallaTor.Domain.Update.DataModels;
using GallaTor.Domain.Update.DTOs;

namespace GallaTor.Update;

/// <summary>
/// Calcul des mises à jour d'une installation.
/// </summary>
public static class UpdateHelper
{
    /// <summary>
    /// Fichiers de la version absents ou d'une autre empreinte chez le client (à télécharger),
    /// puis fichiers du client que la version n'a plus (à supprimer). Chemins et noms comparés sans la casse.
    /// </summary>
    public static IReadOnlyCollection<UpdateFileInstructionDto> BuildUpdates(IEnumerable<ClientFileDto>? clientFiles, IEnumerable<AppFile> versionFiles)
    {
        var client = (clientFiles ?? []).ToDictionary(f => Key(f.CheminRelatif, f.FileFullName), StringComparer.OrdinalIgnoreCase);
        var server = versionFiles.ToDictionary(f => Key(f.CheminRelatif, f.FileFullName), StringComparer.OrdinalIgnoreCase);

        var updates = server
            .Where(s => !client.TryGetValue(s.Key, out var c) || !string.Equals(c.Hash, s.Value.Hash, StringComparison.OrdinalIgnoreCase))
            .Select(s => new UpdateFileInstructionDto
            {
                Action = UpdateFileInstructionDto.Download, CheminRelatif = s.Value.CheminRelatif, FileFullName = s.Value.FileFullName,
                FileId = s.Value.Id.Value, Hash = s.Value.Hash, Size = s.Value.Size
            }).ToList();
        updates.AddRange(client.Where(c => !server.ContainsKey(c.Key)).Select(c => new UpdateFileInstructionDto
        {
            Action = UpdateFileInstructionDto.Remove, CheminRelatif = c.Value.CheminRelatif, FileFullName = c.Value.FileFullName
        }));
        return updates;
    }

    private static string Key(string cheminRelatif, string name)
    {
        var chemin = cheminRelatif.Replace('\\', '/').Trim('/');
        return (chemin is "" or "." ? "" : chemin + "/") + name;
    }
}
