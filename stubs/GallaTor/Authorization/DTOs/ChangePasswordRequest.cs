// Remplacement écrit à partir des appelants : changement de mot de passe.
namespace GallaTor.Authorization.DTOs;

/// <summary>
/// Données d'un changement de mot de passe.
/// </summary>
public sealed record ChangePasswordRequest
{
    public string OldPassword { get; init; } = string.Empty;
    public string NewPassword { get; init; } = string.Empty;
    public string ConfirmPassword { get; init; } = string.Empty;
}
