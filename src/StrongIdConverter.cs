/*
 * Builds an EF Core value converter for a record wrapping one value, such as JobId(Guid). Storing
 * reads its Value property, and loading calls the constructor that takes that value.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Lordaren.Apps.BackendApi;

/// <summary>
/// Conversion EF Core d'un identifiant fort vers sa valeur.
/// </summary>
public sealed class StrongIdConverter<TId, TValue>() : ValueConverter<TId, TValue>(ToValue(), FromValue())
{
    private static Expression<Func<TId, TValue>> ToValue()
    {
        var id = Expression.Parameter(typeof(TId));
        return Expression.Lambda<Func<TId, TValue>>(Expression.Property(id, "Value"), id);
    }

    private static Expression<Func<TValue, TId>> FromValue()
    {
        var value = Expression.Parameter(typeof(TValue));
        // TId needs a public constructor with a single TValue parameter.
        return Expression.Lambda<Func<TValue, TId>>(Expression.New(typeof(TId).GetConstructor([typeof(TValue)])!, value), value);
    }
}
