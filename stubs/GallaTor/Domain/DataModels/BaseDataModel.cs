// Remplacement écrit à partir des appelants : modèle de données de base, avec ses champs d'audit.
using GallaTor.Domain.Authorization.StrongIds;

namespace GallaTor.Domain.DataModels;

/// <summary>
/// Modèle de données identifié par <typeparamref name="TId"/>, avec qui l'a créé et modifié, et quand.
/// </summary>
public abstract class BaseDataModel<TId> where TId : class
{
    public TId Id { get; protected set; } = default!;
    public UserId? CreatedBy { get; set; }
    public DateTime? CreatedAt { get; set; }
    public UserId? UpdatedBy { get; set; }
    public DateTime? UpdatedAt { get; set; }
}
