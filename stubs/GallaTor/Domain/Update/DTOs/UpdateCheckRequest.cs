// Remplacement écrit à partir des appelants : demande de vérification de mise à jour.
namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Demande de vérification : sans <see cref="RequestId"/>, seul le jeton de démarrage est rendu.
/// </summary>
public sealed record UpdateCheckRequest
{
    public string ApplicationCode { get; init; } = string.Empty;
    public Guid RequestId { get; init; }
    public string AppBaseInstallPath { get; init; } = string.Empty;
    public bool ReleaseOnly { get; init; }
    public IReadOnlyCollection<ClientFileDto> Files { get; init; } = [];
}
