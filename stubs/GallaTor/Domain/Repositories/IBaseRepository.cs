// Remplacement écrit à partir des appelants : opérations communes des repositories.
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;

namespace GallaTor.Domain.Repositories;

/// <summary>
/// Opérations communes à tous les repositories.
/// </summary>
public interface IBaseRepository<TDataModel, TId>
    where TDataModel : BaseDataModel<TId>
    where TId : class
{
    Task<TDataModel?> GetByIdAsync(TId id, CancellationToken cancellationToken = default);
    Task<IReadOnlyCollection<TDataModel>> GetAllAsync(CancellationToken cancellationToken = default);
    Task<TDataModel?> InsertGetDataModelAsync(TDataModel dataModel, CancellationToken cancellationToken = default);
    Task<TDataModel?> InsertGetDataModelAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default);
    Task<TDataModel?> InsertGetDataModelWithPkAsync(TDataModel dataModel, CancellationToken cancellationToken = default);
    Task<TDataModel?> InsertGetDataModelWithPkAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default);
    Task<TDataModel?> UpdateGetDataModelAsync(TDataModel dataModel, CancellationToken cancellationToken = default);
    Task<TDataModel?> UpdateGetDataModelAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default);
    Task<bool> DeleteAsync(TId id, CancellationToken cancellationToken = default);
    Guid BeginTransaction();
    void CommitTransaction(Guid transactionId);
    void RollbackTransaction(Guid transactionId);
}
