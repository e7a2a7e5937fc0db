// Remplacement écrit à partir des appelants : demande d'authentification.
namespace GallaTor.Domain.Authentication.DTOs;

/// <summary>
/// Identifiants d'une demande de connexion.
/// </summary>
public sealed record LoginRequest(string Login, string Password);
