/*
 * Tests the update API against real folders written under the fixture's storage path, one folder
 * per version inside a folder named by the application code; registering a version inspects that
 * folder. A logged-in client creates applications and registers or toggles versions, while an
 * anonymous client makes the calls an installed program makes: latest version, update check, file
 * and updater downloads, and available applications. The update check compares the files a client
 * reports with the stored ones and returns an encrypted start token, which Decrypt opens with the
 * server's configured key. Each test uses its own application codes, so folders and rows stay
 * separate.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Lordaren.Apps.BackendApi;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Module Update : versions d'application, fichiers, vérification de mise à jour, programme de mise à jour.
/// </summary>
public sealed class UpdateTests(ApiFixture fixture) : IClassFixture<ApiFixture>
{
    private const string Versions = "/update/v1/appversions";

    /// <summary>
    /// Lowercase hex SHA-256 of the UTF-8 text, the form the update check returns in its hash
    /// fields; for example, Hash("data") matches the data.txt written by CreateAppAsync.
    /// </summary>
    private static string Hash(string content) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(content)));

    /// <summary>
    /// Crée l'application et, pour chaque version, son dossier avec app.exe et lib/data.txt.
    /// </summary>
    private async Task<(HttpClient Client, int AppId)> CreateAppAsync(string code, params string[] versions)
    {
        var client = await fixture.LoginAsync();
        var app = await client.PostJsonAsync("/auth/v1/applications", new { nom = $"Appli {code}", code });
        // Each version gets StoragePath/code/version holding app.exe with "exe {version}", so
        // executables of different versions hash differently, and lib/data.txt holding "data",
        // which gives a file in a subfolder.
        foreach (var version in versions)
        {
            var folder = Path.Combine(fixture.StoragePath, code, version);
            Directory.CreateDirectory(Path.Combine(folder, "lib"));
            File.WriteAllText(Path.Combine(folder, "app.exe"), $"exe {version}");
            File.WriteAllText(Path.Combine(folder, "lib", "data.txt"), "data");
        }
        return (client, app.Id());
    }

    /// <summary>
    /// Registers a version by application code. The server finds the folder from the code and
    /// version, and entryPoint names the file to launch inside it; expected defaults to 201 and is
    /// passed on for the refused cases.
    /// </summary>
    private static Task<JsonElement> RegisterAsync(HttpClient client, string code, string version, string entryPoint = "app.exe",
                                                   HttpStatusCode expected = HttpStatusCode.Created) =>
        client.PostJsonAsync(Versions, new { applicationCode = code, version, entryPoint }, expected);

    /// <summary>
    /// Sends an update check as an installed client would. appBaseInstallPath is C:\Apps\ plus the
    /// code, which the server joins to the entry point and also uses in the token key.
    /// </summary>
    private static Task<JsonElement> CheckAsync(HttpClient client, string code, Guid requestId, object[] files,
                                                HttpStatusCode expected = HttpStatusCode.OK) =>
        client.PostJsonAsync("/update/v1/check",
            new { applicationCode = code, requestId, appBaseInstallPath = @"C:\Apps\" + code, releaseOnly = true, files }, expected);

    [Fact]
    public async Task Register_RecordsAvailableReleaseVersion()
    {
        var (client, appId) = await CreateAppAsync("UPREG", "1.0");

        // Posted directly so the 201 status and the Location header pointing at the new version
        // can be read.
        using var response = await client.PostAsJsonAsync(Versions, new { applicationCode = "UPREG", version = "1.0", entryPoint = "app.exe" });
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        var created = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        Assert.EndsWith($"{Versions}/{created.Id()}", response.Headers.Location!.ToString());

        var read = await client.GetJsonAsync($"{Versions}/{created.Id()}");
        Assert.Equal(appId, read.GetProperty("applicationId").GetInt32());
        Assert.Equal("1.0", read.GetProperty("version").GetString());
        Assert.Equal("app.exe", read.GetProperty("entryPoint").GetString());
        // A freshly registered version is both available and counted as a release.
        Assert.True(read.GetProperty("isAvailable").GetBoolean());
        Assert.True(read.GetProperty("isRelease").GetBoolean());
    }

    [Fact]
    public async Task Register_RefusesUnknownAppDuplicateAndBadFolders()
    {
        var (client, _) = await CreateAppAsync("UPBAD", "1.0");
        // Prepares the refused cases: an empty version folder, and a folder holding app.exe
        // outside the storage root, reached as ../../outside from the application folder.
        Directory.CreateDirectory(Path.Combine(fixture.StoragePath, "UPBAD", "empty"));
        Directory.CreateDirectory(Path.Combine(fixture.StoragePath, "..", "outside"));
        File.WriteAllText(Path.Combine(fixture.StoragePath, "..", "outside", "app.exe"), "x");
        await RegisterAsync(client, "UPBAD", "1.0");

        // Unknown code gives 404 and the same version twice gives 409. A missing folder, a path
        // leaving the application folder, a folder with no files, a folder without the entry
        // point, and an entry point inside another version's folder all give 400.
        await RegisterAsync(client, "NOAPP", "1.0", expected: HttpStatusCode.NotFound);
        await RegisterAsync(client, "UPBAD", "1.0", expected: HttpStatusCode.Conflict);
        await RegisterAsync(client, "UPBAD", "9.9", expected: HttpStatusCode.BadRequest);
        await RegisterAsync(client, "UPBAD", "../../outside", expected: HttpStatusCode.BadRequest);
        await RegisterAsync(client, "UPBAD", "empty", expected: HttpStatusCode.BadRequest);
        Directory.CreateDirectory(Path.Combine(fixture.StoragePath, "UPBAD", "2.0"));
        File.WriteAllText(Path.Combine(fixture.StoragePath, "UPBAD", "2.0", "readme.txt"), "x");
        await RegisterAsync(client, "UPBAD", "2.0", expected: HttpStatusCode.BadRequest);
        await RegisterAsync(client, "UPBAD", "2.0", "../1.0/app.exe", HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task AppVersions_LatestFollowsEnableDisableAndDelete()
    {
        var (client, appId) = await CreateAppAsync("UPVER", "1.0", "2.0");
        // The latest-version route answers an anonymous client and gives 404 while no version is
        // registered.
        var anonymous = fixture.CreateClient();
        await anonymous.GetJsonAsync($"{Versions}/latest/{appId}", HttpStatusCode.NotFound);
        var v1 = (await RegisterAsync(client, "UPVER", "1.0")).Id();
        var v2 = (await RegisterAsync(client, "UPVER", "2.0")).Id();
        // With both versions available 2.0 is returned. Disabling it falls back to 1.0 and
        // re-enabling restores 2.0, while toggling to the state it already has is a conflict.
        Assert.Equal(v2, (await anonymous.GetJsonAsync($"{Versions}/latest/{appId}?releaseOnly=true")).Id());

        Assert.False((await client.PatchJsonAsync($"{Versions}/{v2}/disable", null)).GetProperty("isAvailable").GetBoolean());
        await client.PatchJsonAsync($"{Versions}/{v2}/disable", null, HttpStatusCode.Conflict);
        Assert.Equal(v1, (await anonymous.GetJsonAsync($"{Versions}/latest/{appId}")).Id());
        Assert.True((await client.PatchJsonAsync($"{Versions}/{v2}/enable", null)).GetProperty("isAvailable").GetBoolean());
        await client.PatchJsonAsync($"{Versions}/{v2}/enable", null, HttpStatusCode.Conflict);
        Assert.Equal(v2, (await anonymous.GetJsonAsync($"{Versions}/latest/{appId}")).Id());

        // Once 2.0 is deleted, reads, deletes and toggles on it give 404, and latest falls back to
        // 1.0.
        await client.DeleteJsonAsync($"{Versions}/{v2}");
        await client.GetJsonAsync($"{Versions}/{v2}", HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{Versions}/{v2}", HttpStatusCode.NotFound);
        await client.PatchJsonAsync($"{Versions}/{v2}/enable", null, HttpStatusCode.NotFound);
        Assert.Equal(v1, (await anonymous.GetJsonAsync($"{Versions}/latest/{appId}")).Id());
    }

    [Fact]
    public async Task UpdateCheck_ListsDownloadsAndRemovals_AndEncryptsStartToken()
    {
        var (client, _) = await CreateAppAsync("UPCHK", "1.0");
        var anonymous = fixture.CreateClient();
        var requestId = Guid.NewGuid();
        // The application exists but has no registered version yet, so the check gives 404.
        await CheckAsync(anonymous, "UPCHK", requestId, [], HttpStatusCode.NotFound);
        await RegisterAsync(client, "UPCHK", "1.0");

        // The client reports APP.exe in another casing with the correct hash, plus old.dll, which
        // the server does not store. Only two updates come back: a download of lib/data.txt, which
        // the client lacks, and a removal of old.dll. app.exe is matched despite the casing and is
        // not downloaded.
        var res = await CheckAsync(anonymous, "UPCHK", requestId,
        [
            new { cheminRelatif = ".", fileFullName = "APP.exe", hash = Hash("exe 1.0") },
            new { cheminRelatif = ".", fileFullName = "old.dll", hash = "00" }
        ]);
        Assert.True(res.GetProperty("needsUpdate").GetBoolean());
        Assert.Equal("1.0", res.GetProperty("version").GetString());
        // applicationExe is the client's install path joined to the entry point, and both endpoint
        // URLs are built on the test server's own host.
        Assert.Equal(Path.Combine(@"C:\Apps\UPCHK", "app.exe"), res.GetProperty("applicationExe").GetString());
        Assert.Equal("http://localhost/update/v1/updater", res.GetProperty("updaterEndpoint").GetString());
        Assert.Equal("http://localhost/update/v1/appfiles", res.GetProperty("filesEndpoint").GetString());
        var updates = res.GetProperty("updates").EnumerateArray().ToList();
        Assert.Equal(2, updates.Count);
        Assert.Contains(updates, u => u.GetProperty("action").GetString() == "Download" && u.GetProperty("cheminRelatif").GetString() == "lib"
            && u.GetProperty("fileFullName").GetString() == "data.txt" && u.GetProperty("hash").GetString() == Hash("data")
            && u.GetProperty("fileId").GetInt32() > 0);
        Assert.Contains(updates, u => u.GetProperty("action").GetString() == "Remove" && u.GetProperty("fileFullName").GetString() == "old.dll");

        // Le jeton ne se déchiffre pas avec la seule demande : il y faut la clé du serveur.
        Assert.ThrowsAny<Exception>(() => Decrypt(res.GetProperty("startToken").GetString()!, $"UPCHK|{requestId}|C:\\Apps\\UPCHK"));
        // The key comes from BackendApiSettings in the test host's services. With it prepended the
        // token opens and holds the application code and the AdGenericPassword value the test
        // expects.
        var key = fixture.Services.GetRequiredService<IOptions<BackendApiSettings>>().Value.StartTokenKey;
        var token = Decrypt(res.GetProperty("startToken").GetString()!, $"{key}|UPCHK|{requestId}|C:\\Apps\\UPCHK");
        Assert.Equal("UPCHK", token.GetProperty("Application").GetProperty("Code").GetString());
        Assert.Equal("ad-generic", token.GetProperty("AdGenericPassword").GetString());

        // Sans identifiant de requête, seul le jeton est rendu ; une application inconnue est refusée.
        var bare = await CheckAsync(anonymous, "UPCHK", Guid.Empty, []);
        Assert.False(bare.GetProperty("needsUpdate").GetBoolean());
        Assert.Equal(JsonValueKind.Null, bare.GetProperty("updates").ValueKind);
        Assert.Equal("UPCHK", Decrypt(bare.GetProperty("startToken").GetString()!, $"{key}|UPCHK|{Guid.Empty}|C:\\Apps\\UPCHK")
            .GetProperty("Application").GetProperty("Code").GetString());
        // An unknown application code is refused with 404.
        await CheckAsync(anonymous, "NOAPP", requestId, [], HttpStatusCode.NotFound);
    }

    /// <summary>
    /// Opens a start token. The key text is hashed with SHA-256 into a 32-byte AES key, the first
    /// 16 decoded bytes serve as the CBC IV and the rest as ciphertext, which must decrypt to JSON.
    /// A wrong key makes padding removal or JSON parsing throw, which the ThrowsAny check above
    /// relies on, and Clone gives an element that does not depend on the parsed document.
    /// </summary>
    private static JsonElement Decrypt(string token, string key)
    {
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        var bytes = Convert.FromBase64String(token);
        return JsonDocument.Parse(aes.DecryptCbc(bytes[16..], bytes[..16])).RootElement.Clone();
    }

    [Fact]
    public async Task AppFiles_DownloadsRecordedFile_404WhenRowOrFileMissing()
    {
        var (client, _) = await CreateAppAsync("UPFIL", "1.0");
        await RegisterAsync(client, "UPFIL", "1.0");
        var anonymous = fixture.CreateClient();
        // With an empty file list every stored file comes back as a download, so the map from file
        // name to fileId holds app.exe and data.txt; ToDictionary would throw if two files shared
        // a name.
        var updates = (await CheckAsync(anonymous, "UPFIL", Guid.NewGuid(), [])).GetProperty("updates").EnumerateArray()
            .ToDictionary(u => u.GetProperty("fileFullName").GetString()!, u => u.GetProperty("fileId").GetInt32());

        // Files are served by id to an anonymous client, read from disk. Deleting data.txt keeps
        // its row but makes its download 404, as does an id with no row.
        Assert.Equal("data", await anonymous.GetStringAsync($"/update/v1/appfiles/{updates["data.txt"]}"));
        Assert.Equal("exe 1.0", await anonymous.GetStringAsync($"/update/v1/appfiles/{updates["app.exe"]}"));
        File.Delete(Path.Combine(fixture.StoragePath, "UPFIL", "1.0", "lib", "data.txt"));
        await anonymous.GetJsonAsync($"/update/v1/appfiles/{updates["data.txt"]}", HttpStatusCode.NotFound);
        await anonymous.GetJsonAsync("/update/v1/appfiles/999999", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Updater_DownloadsExecutable_404WhenMissing()
    {
        var anonymous = fixture.CreateClient();
        // The updater is the single file StoragePath/updater/Updater.exe. Until it is written the
        // route gives 404, and afterwards the file is served with Updater.exe as its attachment
        // file name.
        await anonymous.GetJsonAsync("/update/v1/updater", HttpStatusCode.NotFound);
        Directory.CreateDirectory(Path.Combine(fixture.StoragePath, "updater"));
        File.WriteAllText(Path.Combine(fixture.StoragePath, "updater", "Updater.exe"), "updater");

        using var response = await anonymous.GetAsync("/update/v1/updater");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("Updater.exe", response.Content.Headers.ContentDisposition!.FileName);
        Assert.Equal("updater", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task AvailableApps_ListsAppsWithAnAvailableVersion()
    {
        // UPAV1 keeps an available version while UPAV2's only version is disabled, so only UPAV1
        // may be listed, both with the default filter and with isRelease=false.
        var (client, _) = await CreateAppAsync("UPAV1", "1.0");
        await CreateAppAsync("UPAV2", "1.0");
        await RegisterAsync(client, "UPAV1", "1.0");
        var hidden = (await RegisterAsync(client, "UPAV2", "1.0")).Id();
        await client.PatchJsonAsync($"{Versions}/{hidden}/disable", null);

        var anonymous = fixture.CreateClient();
        foreach (var url in new[] { "/update/v1/availableapps", "/update/v1/availableapps?isRelease=false" })
        {
            var codes = (await anonymous.GetJsonAsync(url)).EnumerateArray().Select(a => a.GetProperty("code").GetString()).ToList();
            Assert.Contains("UPAV1", codes);
            Assert.DoesNotContain("UPAV2", codes);
        }
    }
}
