// Remplacement écrit à partir des appelants : données d'une application.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données de création ou de modification d'une application.
/// </summary>
public sealed record ApplicationRequest
{
    public string Nom { get; init; } = string.Empty;
    public string Code { get; init; } = string.Empty;
}
