// Remplacement écrit à partir des appelants : contenu du jeton de démarrage.
using GallaTor.Authorization.DTOs;

namespace GallaTor.Domain.Update.DTOs;

/// <summary>
/// Contenu du jeton de démarrage, rendu chiffré au client : l'application et le mot de passe générique AD.
/// </summary>
public sealed record StartTokenResponse(ApplicationResponse Application, string AdGenericPassword);
