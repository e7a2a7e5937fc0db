// Remplacement écrit à partir des appelants : repository de base sur EF Core.
using System.Linq.Expressions;
using System.Reflection;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.DataModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace GallaTor.Domain.Repositories;

/// <summary>
/// Repository de base : lecture, écriture avec audit, suppression et transactions sur un <see cref="DbContext"/>.
/// </summary>
public abstract class BaseRepository<TDataModel, TId>(DbContext context) : IBaseRepository<TDataModel, TId>
    where TDataModel : BaseDataModel<TId>
    where TId : class
{
    private static readonly MethodInfo AnyAsyncMethod = typeof(EntityFrameworkQueryableExtensions).GetMethods()
        .Single(m => m.Name == nameof(EntityFrameworkQueryableExtensions.AnyAsync) && m.GetParameters().Length == 3);

    private readonly Dictionary<Guid, IDbContextTransaction> _transactions = [];

    protected DbContext Context { get; } = context;
    protected DbSet<TDataModel> Set => Context.Set<TDataModel>();

    public virtual async Task<TDataModel?> GetByIdAsync(TId id, CancellationToken cancellationToken = default) =>
        await Set.FindAsync([id], cancellationToken);

    public virtual async Task<IReadOnlyCollection<TDataModel>> GetAllAsync(CancellationToken cancellationToken = default) =>
        await Set.ToListAsync(cancellationToken);

    public Task<TDataModel?> InsertGetDataModelAsync(TDataModel dataModel, CancellationToken cancellationToken = default) =>
        InsertGetDataModelAsync(dataModel, null, cancellationToken);

    public async Task<TDataModel?> InsertGetDataModelAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default)
    {
        dataModel.CreatedBy = userId;
        dataModel.CreatedAt = DateTime.Now;
        Set.Add(dataModel);
        return await SaveAsync(dataModel, cancellationToken) ? dataModel : null;
    }

    public Task<TDataModel?> InsertGetDataModelWithPkAsync(TDataModel dataModel, CancellationToken cancellationToken = default) =>
        InsertGetDataModelAsync(dataModel, null, cancellationToken);

    public Task<TDataModel?> InsertGetDataModelWithPkAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default) =>
        InsertGetDataModelAsync(dataModel, userId, cancellationToken);

    public Task<TDataModel?> UpdateGetDataModelAsync(TDataModel dataModel, CancellationToken cancellationToken = default) =>
        UpdateGetDataModelAsync(dataModel, null, cancellationToken);

    public async Task<TDataModel?> UpdateGetDataModelAsync(TDataModel dataModel, UserId? userId, CancellationToken cancellationToken = default)
    {
        if (Context.Entry(dataModel).State == EntityState.Detached)
        {
            // Une nouvelle instance dont le jumeau a été lu plus tôt : ses valeurs passent sur l'instance suivie.
            var tracked = await Set.FindAsync([dataModel.Id], cancellationToken);
            if (tracked is null)
                return null;
            var audit = (tracked.CreatedBy, tracked.CreatedAt);
            Context.Entry(tracked).CurrentValues.SetValues(dataModel);
            (tracked.CreatedBy, tracked.CreatedAt) = audit;
            dataModel = tracked;
        }
        dataModel.UpdatedBy = userId;
        dataModel.UpdatedAt = DateTime.Now;
        return await SaveAsync(dataModel, cancellationToken) ? dataModel : null;
    }

    public async Task<bool> DeleteAsync(TId id, CancellationToken cancellationToken = default)
    {
        var dataModel = await Set.FindAsync([id], cancellationToken);
        if (dataModel is null)
            return false;
        Set.Remove(dataModel);
        return await SaveAsync(dataModel, cancellationToken);
    }

    public Guid BeginTransaction()
    {
        var id = Guid.NewGuid();
        _transactions[id] = Context.Database.BeginTransaction();
        return id;
    }

    public void CommitTransaction(Guid transactionId)
    {
        if (_transactions.Remove(transactionId, out var transaction))
            using (transaction)
                transaction.Commit();
    }

    public void RollbackTransaction(Guid transactionId)
    {
        if (_transactions.Remove(transactionId, out var transaction))
            using (transaction)
                transaction.Rollback();
        Context.ChangeTracker.Clear();
    }

    /// <summary>
    /// Indique si une autre ligne de la base fait référence à l'identifiant (clé étrangère, audit).
    /// </summary>
    protected async Task<bool> IsReferencedAsync(TId id, CancellationToken cancellationToken)
    {
        foreach (var entityType in Context.Model.GetEntityTypes().Where(e => e.FindPrimaryKey() is not null && !e.IsOwned()))
        {
            foreach (var property in entityType.GetProperties())
            {
                // Sa propre clé et les lignes supprimées avec lui (cascade) ne comptent pas.
                if (property.ClrType != typeof(TId) || (entityType.ClrType == typeof(TDataModel) && property.IsPrimaryKey())
                    || property.GetContainingForeignKeys().Any(fk => fk.PrincipalEntityType.ClrType == typeof(TDataModel) && fk.DeleteBehavior == DeleteBehavior.Cascade))
                    continue;
                var query = typeof(DbContext).GetMethod(nameof(DbContext.Set), Type.EmptyTypes)!
                    .MakeGenericMethod(entityType.ClrType).Invoke(Context, null);
                var row = Expression.Parameter(entityType.ClrType);
                var predicate = Expression.Lambda(
                    Expression.Equal(Expression.Call(typeof(EF), nameof(EF.Property), [typeof(TId)], row, Expression.Constant(property.Name)),
                        Expression.Constant(id, typeof(TId))), row);
                var any = (Task<bool>)AnyAsyncMethod.MakeGenericMethod(entityType.ClrType).Invoke(null, [query, predicate, cancellationToken])!;
                if (await any)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Enregistre les changements suivis ; faux quand la base les refuse.
    /// </summary>
    protected async Task<bool> TrySaveChangesAsync(CancellationToken cancellationToken)
    {
        try
        {
            await Context.SaveChangesAsync(cancellationToken);
            return true;
        }
        catch (DbUpdateException)
        {
            return false;
        }
    }

    private async Task<bool> SaveAsync(TDataModel dataModel, CancellationToken cancellationToken)
    {
        if (await TrySaveChangesAsync(cancellationToken))
            return true;
        Context.Entry(dataModel).State = EntityState.Detached;
        return false;
    }
}
