/*
 * Maps the authorization entities and this assembly's entities onto one EF Core model. Strong-id
 * properties are stored as their wrapped value, and relationships between applications, roles,
 * resources, permission sets and users get their delete rules. Single-column integer strong-id
 * keys are generated on insert. EF Core runs ConfigureConventions before OnModelCreating, so the
 * conversions already exist when the keys are inspected.
 */
using System.Reflection;
using GallaTor.Authorization.DataModels;
using GallaTor.Mapping;
using GallaTor.Web.Api;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Lordaren.Apps.BackendApi;

/// <summary>
/// Contexte EF Core de l'API : les modèles de données de tous les modules, sur SQLite.
/// </summary>
public sealed class InfraElevageDbContext(DbContextOptions<InfraElevageDbContext> options) : DbContext(options)
{
    /// <summary>
    /// Both the conventions and the key loop scan these two assemblies for strong-id types.
    /// </summary>
    private static readonly Assembly[] Assemblies = [typeof(InfraElevageDbContext).Assembly, typeof(BaseApiModule).Assembly];

    /// <summary>
    /// Chaque identifiant fort est stocké par sa valeur.
    /// </summary>
    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        // Each found type needs a public Value property, whose type becomes the converter's second
        // argument; a type wrapping an int gets StrongIdConverter<type, int>.
        foreach (var type in StrongIds.Find(Assemblies))
            configurationBuilder.Properties(type)
                .HaveConversion(typeof(StrongIdConverter<,>).MakeGenericType(type, type.GetProperty("Value")!.PropertyType));
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Application>().HasIndex(a => a.Code).IsUnique();
        // With Restrict, the database refuses to delete an application that roles or resources
        // still reference.
        modelBuilder.Entity<Role>().HasOne<Application>().WithMany().HasForeignKey(r => r.ApplicationId).OnDelete(DeleteBehavior.Restrict);
        modelBuilder.Entity<Ressource>().HasOne<Application>().WithMany().HasForeignKey(r => r.ApplicationId).OnDelete(DeleteBehavior.Restrict);
        modelBuilder.Entity<PermissionSet>(b =>
        {
            b.HasOne<Role>().WithMany().HasForeignKey(p => p.RoleId).OnDelete(DeleteBehavior.Restrict);
            b.HasOne<Ressource>().WithMany().HasForeignKey(p => p.RessourceId).OnDelete(DeleteBehavior.Restrict);
        });
        modelBuilder.Entity<User>(b =>
        {
            b.HasIndex(u => u.Login).IsUnique();
            b.Ignore(u => u.Roles);
            // Deleting a user also deletes its UserRole rows, and AutoInclude loads those rows
            // with every User query.
            b.HasMany(u => u.UserRoles).WithOne().HasForeignKey(r => r.UserId).OnDelete(DeleteBehavior.Cascade);
            b.Navigation(u => u.UserRoles).AutoInclude();
        });
        modelBuilder.Entity<UserRole>(b =>
        {
            b.HasKey(r => new { r.UserId, r.RoleId });
            b.HasOne<Role>().WithMany().HasForeignKey(r => r.RoleId).OnDelete(DeleteBehavior.Restrict);
        });
        modelBuilder.ApplyConfigurationsFromAssembly(typeof(InfraElevageDbContext).Assembly);

        // Une clé d'un seul identifiant fort entier est générée par la base, sauf valeur donnée.
        var strongIds = StrongIds.Find(Assemblies).ToHashSet();
        foreach (var key in modelBuilder.Model.GetEntityTypes().Select(e => e.FindPrimaryKey()))
        {
            // A composite key such as UserRole's (UserId, RoleId) fails the single-property
            // pattern and keeps its default.
            if (key?.Properties is [var property] && strongIds.Contains(property.ClrType)
                && property.ClrType.GetProperty("Value")!.PropertyType == typeof(int))
                property.ValueGenerated = ValueGenerated.OnAdd;
        }
    }
}
