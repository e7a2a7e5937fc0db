using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Le programme réel, sur un fichier SQLite et un dossier de stockage neufs.
/// </summary>
public sealed class ApiFixture : WebApplicationFactory<Program>
{
    private readonly string _root = Directory.CreateTempSubdirectory("infraelevage-tests-").FullName;

    /// <summary>
    /// Dossier BackendApi:UpdateStoragePath de ce programme.
    /// </summary>
    public string StoragePath => Path.Combine(_root, "storage");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:InfraElevage", $"Data Source={Path.Combine(_root, "test.db")}");
        builder.UseSetting("BackendApi:UpdateStoragePath", StoragePath);
    }

    /// <summary>
    /// Un client porteur du jeton de l'utilisateur donné.
    /// </summary>
    public async Task<HttpClient> LoginAsync(string login = "system", string password = "system")
    {
        var client = CreateClient();
        var response = await client.PostAsJsonAsync("/auth/v1/login", new { login, password });
        response.EnsureSuccessStatusCode();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await response.Content.ReadAsStringAsync());
        return client;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        if (Directory.Exists(_root))
            Directory.Delete(_root, true);
    }
}
