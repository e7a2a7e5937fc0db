/*
 * Configures and starts the web API. It binds settings from configuration, registers one SQLite
 * DbContext, finds repositories by name, and sets up messaging and mapping over the same two
 * assemblies, plus JWT bearer authentication. Before serving requests, it creates the database
 * and, if missing, the system user.
 */
using System.IO.Abstractions;
using System.Reflection;
using System.Text;
using GallaTor.Authorization.DataModels;
using GallaTor.Mapping;
using GallaTor.Messaging;
using GallaTor.Web.Api;
using GallaTor.Web.Api.Authentication.Jwt;
using Lordaren.Apps.BackendApi;
using Lordaren.Auth.Repositories;
using Lordaren.Core.Security;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
// Both this app's assembly and the one holding BaseApiModule are scanned for repositories,
// messaging, mappings and API modules.
Assembly[] assemblies = [typeof(Program).Assembly, typeof(BaseApiModule).Assembly];

builder.Services.Configure<SystemSettings>(builder.Configuration.GetSection("System"));
builder.Services.Configure<JwtSettings>(builder.Configuration.GetSection("Jwt"));
builder.Services.Configure<BackendApiSettings>(builder.Configuration.GetSection("BackendApi"));

builder.Services.AddDbContext<InfraElevageDbContext>((services, options) =>
    options.UseSqlite(services.GetRequiredService<IConfiguration>().GetConnectionString("InfraElevage")));
// Repositories take a plain DbContext, so this alias gives them the scope's InfraElevageDbContext
// instance.
builder.Services.AddScoped<DbContext>(services => services.GetRequiredService<InfraElevageDbContext>());
// Chaque repository est enregistré pour ses interfaces de repository.
foreach (var type in assemblies.SelectMany(a => a.GetTypes()).Where(t => t is { IsClass: true, IsAbstract: false } && t.Name.EndsWith("Repository")))
{
    // For JobsRepository this registers IJobsRepository only, because the closed generic base
    // interface is named IBaseRepository`2 and does not end in Repository.
    foreach (var contract in type.GetInterfaces().Where(i => i.Name.EndsWith("Repository")))
        builder.Services.AddScoped(contract, type);
}
builder.Services.AddAppMessaging(assemblies);
builder.Services.AddSingleton<IMapper>(new Mapper(assemblies));
builder.Services.AddSingleton<IFileSystem, FileSystem>();
builder.Services.AddHttpContextAccessor();

builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer();
// Token validation takes issuer, audience and signing key from the Jwt section; the key string's
// UTF-8 bytes form the symmetric key.
builder.Services.AddOptions<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme)
    .Configure<IOptions<JwtSettings>>((options, jwt) => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = jwt.Value.Issuer,
        ValidAudience = jwt.Value.Audience,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt.Value.Key))
    });
builder.Services.AddAuthorization();
builder.Services.AddOpenApi();

var app = builder.Build();

// La base est créée au démarrage, avec l'utilisateur système sans lequel personne ne pourrait se connecter.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<InfraElevageDbContext>().Database.EnsureCreated();
    var users = scope.ServiceProvider.GetRequiredService<IUserRepository>();
    if (await users.GetByLoginAsync("system", CancellationToken.None) is null)
    {
        var system = await users.InsertGetDataModelAsync(User.CreateSystem("system"));
        // The password comes from the System settings section.
        await users.UpdatePasswordAsync(system!.Id, app.Services.GetRequiredService<IOptions<SystemSettings>>().Value.SystemPassword, CancellationToken.None);
    }
}

// Authentication must run before authorization so that the user is known when access rules are
// checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapOpenApi();
BaseApiModule.MapApiModules(app, assemblies);

app.Run();

/// <summary>
/// Point d'entrée, visible des tests.
/// </summary>
public partial class Program;
