/*
 * Drives the Auth module end to end over HTTP against the running program from ApiFixture; each
 * test first logs in with the default system credentials to get a client carrying a bearer token.
 * xUnit hands all tests of the class one ApiFixture instance, hence one database, so each test
 * creates its own applications under distinct codes and checks lists by code, by id or by
 * application filter rather than by total count. Entities are built in dependency order through
 * the API: application, then roles and ressources, then permission sets and users holding roles.
 * Every call goes through HttpExtensions, so passing a non-default status turns a request into an
 * assertion of that refusal.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Module Auth : connexion, applications, utilisateurs, rôles, ressources et jeux de permissions.
/// </summary>
public sealed class AuthTests(ApiFixture api) : IClassFixture<ApiFixture>
{
    /// <summary>
    /// Builds a user creation body with the fixed password secret1 and a nomCourt made by
    /// upper-casing the login, so "alice" gives "ALICE", the value the nomCourt conflict check
    /// below collides with; accountType stays null for a local account and roles is an empty array
    /// when none are passed.
    /// </summary>
    private static object User(string login, string? accountType = null, params int[] roles) =>
        new { login, password = "secret1", accountType, nomCourt = login.ToUpperInvariant(), nom = "Nom", roles };

    /// <summary>
    /// Name and code are both set to the given code; PostJsonAsync has already asserted 201 Created
    /// before the id is read.
    /// </summary>
    private async Task<int> CreateApplicationAsync(HttpClient client, string code) =>
        (await client.PostJsonAsync("/auth/v1/applications", new { nom = code, code })).Id();

    /// <summary>
    /// Uses a fresh client without any token and returns the status instead of asserting it, so
    /// callers can check both success and 401 with it.
    /// </summary>
    private async Task<HttpStatusCode> LoginStatusAsync(string login, string password) =>
        (await api.CreateClient().PostAsJsonAsync("/auth/v1/login", new { login, password })).StatusCode;

    [Fact]
    public async Task Login_GivesAJwtCarryingTheUser_AndOtherRoutesRefuseACallWithoutIt()
    {
        var client = await api.LoginAsync();
        var token = client.DefaultRequestHeaders.Authorization!.Parameter!;
        // Decodes the middle (payload) segment of the JWT, which comes without base64 padding, so
        // it is padded with '=' up to the next multiple of four: a 10-character segment gives (10
        // + 3) / 4 * 4 = 12, so two '=' are added, while a length already divisible by four is
        // left as it is.
        var payload = JsonDocument.Parse(Convert.FromBase64String(token.Split('.')[1].PadRight((token.Split('.')[1].Length + 3) / 4 * 4, '='))).RootElement;
        // The system user is expected to carry id 1; the user tests below also address it as
        // /users/1.
        Assert.Equal("1", payload.GetProperty("IdUser").GetString());
        Assert.Equal("system", payload.GetProperty("Login").GetString());

        // A wrong password and an unknown login are both expected to give the same 401.
        Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatusAsync("system", "wrong"));
        Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatusAsync("nobody", "system"));
        // A route other than login, called without a bearer header, must be refused.
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.CreateClient().GetAsync("/auth/v1/users")).StatusCode);
        // The OpenAPI document must answer 200 to an authenticated client; its content is not
        // inspected.
        await client.GetJsonAsync("/openapi/v1.json");
    }

    [Fact]
    public async Task Applications_CreateListGetUpdateDelete_WithTakenCodeAndInUseRefused()
    {
        var client = await api.LoginAsync();
        var app = await client.PostJsonAsync("/auth/v1/applications", new { nom = "Gestion", code = "GEST" });
        Assert.Equal("GEST", (await client.GetJsonAsync($"/auth/v1/applications/{app.Id()}")).GetProperty("code").GetString());
        // A second application reusing a taken code is 409 even though its name differs.
        await client.PostJsonAsync("/auth/v1/applications", new { nom = "Autre", code = "GEST" }, HttpStatusCode.Conflict);

        var other = await CreateApplicationAsync(client, "OTHER");
        // Changing another application to the taken code is 409 as well; the next PATCH, with a
        // free code, returns the new name.
        await client.PatchJsonAsync($"/auth/v1/applications/{other}", new { nom = "x", code = "GEST" }, HttpStatusCode.Conflict);
        var updated = await client.PatchJsonAsync($"/auth/v1/applications/{other}", new { nom = "Renamed", code = "OTHER2" });
        Assert.Equal("Renamed", updated.GetProperty("nom").GetString());
        Assert.Contains((await client.GetJsonAsync("/auth/v1/applications")).EnumerateArray(), a => a.GetProperty("code").GetString() == "OTHER2");

        // A role attached to the first application makes it in use, so deleting it is 409, while
        // the unused second application is deleted with 204 and then reads as 404.
        await client.PostJsonAsync("/auth/v1/roles", new { applicationId = app.Id(), code = "R" });
        await client.DeleteJsonAsync($"/auth/v1/applications/{app.Id()}", HttpStatusCode.Conflict);
        await client.DeleteJsonAsync($"/auth/v1/applications/{other}");
        await client.GetJsonAsync($"/auth/v1/applications/{other}", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Users_CreateLocalAndAd_UniqueLoginAndShortName_DisabledUserCannotLogIn()
    {
        var client = await api.LoginAsync();
        var role = (await client.PostJsonAsync("/auth/v1/roles", new { applicationId = await CreateApplicationAsync(client, "USR"), code = "R" })).Id();
        var local = await client.PostJsonAsync("/auth/v1/users", User("alice", null, role));
        // The response lists the user's roles as plain ids.
        Assert.Equal(role, local.GetProperty("roles")[0].GetInt32());
        await client.PostJsonAsync("/auth/v1/users", User("ad.bob", "AD"));
        Assert.Equal(HttpStatusCode.OK, await LoginStatusAsync("alice", "secret1"));
        // The AD account logs in with ad-generic and is refused with secret1, the password it was
        // created with, so for AD accounts the creation password is not the one that works.
        Assert.Equal(HttpStatusCode.OK, await LoginStatusAsync("ad.bob", "ad-generic"));
        Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatusAsync("ad.bob", "secret1"));

        await client.PostJsonAsync("/auth/v1/users", User("alice"), HttpStatusCode.Conflict);
        // A different login whose nomCourt equals alice's derived ALICE is also 409, so nomCourt
        // must be unique among users too.
        await client.PostJsonAsync("/auth/v1/users", new { login = "alice2", password = "p", nomCourt = "ALICE" }, HttpStatusCode.Conflict);

        // The empty roles array comes back as an empty list, so the roles sent replace the old
        // ones; login is not in the body and reads back unchanged below.
        var edited = await client.PatchJsonAsync($"/auth/v1/users/{local.Id()}", new { nomCourt = "ALI", nom = "Martin", roles = Array.Empty<int>() });
        Assert.Equal("Martin", edited.GetProperty("nom").GetString());
        Assert.Empty(edited.GetProperty("roles").EnumerateArray());
        Assert.Equal("alice", (await client.GetJsonAsync($"/auth/v1/users/{local.Id()}")).GetProperty("login").GetString());
        Assert.Contains((await client.GetJsonAsync("/auth/v1/users")).EnumerateArray(), u => u.GetProperty("login").GetString() == "ad.bob");

        // Disable and enable are bodyless PATCH calls that return the user; while disabled, alice
        // gets 401 even with the right password, and after enable she logs in again.
        Assert.False((await client.PatchJsonAsync($"/auth/v1/users/{local.Id()}/disable", null)).GetProperty("isEnabled").GetBoolean());
        Assert.Equal(HttpStatusCode.Unauthorized, await LoginStatusAsync("alice", "secret1"));
        Assert.True((await client.PatchJsonAsync($"/auth/v1/users/{local.Id()}/enable", null)).GetProperty("isEnabled").GetBoolean());
        Assert.Equal(HttpStatusCode.OK, await LoginStatusAsync("alice", "secret1"));
    }

    [Fact]
    public async Task Users_ChangePasswordRules_AndDeleteRefusesTheSystemUserAndAUserInUse()
    {
        var client = await api.LoginAsync();
        var carol = (await client.PostJsonAsync("/auth/v1/users", User("carol"))).Id();
        var ad = (await client.PostJsonAsync("/auth/v1/users", User("ad.dan", "AD"))).Id();
        // Local helper for a change-password body, arguments in the order old, new, confirmation.
        object Change(string old, string @new, string confirm) => new { oldPassword = old, newPassword = @new, confirmPassword = confirm };

        // Each call checks one refusal in turn: the system user and an AD account get 403, a wrong
        // old password 401, a confirmation that differs or a new password equal to the old one
        // 400, and only the valid change gives 204, after which the new password logs in.
        await client.PatchJsonAsync("/auth/v1/users/1/change-password", Change("system", "x", "x"), HttpStatusCode.Forbidden);
        await client.PatchJsonAsync($"/auth/v1/users/{ad}/change-password", Change("ad-generic", "x", "x"), HttpStatusCode.Forbidden);
        await client.PatchJsonAsync($"/auth/v1/users/{carol}/change-password", Change("bad", "new1", "new1"), HttpStatusCode.Unauthorized);
        await client.PatchJsonAsync($"/auth/v1/users/{carol}/change-password", Change("secret1", "new1", "new2"), HttpStatusCode.BadRequest);
        await client.PatchJsonAsync($"/auth/v1/users/{carol}/change-password", Change("secret1", "secret1", "secret1"), HttpStatusCode.BadRequest);
        await client.PatchJsonAsync($"/auth/v1/users/{carol}/change-password", Change("secret1", "new1", "new1"), HttpStatusCode.NoContent);
        Assert.Equal(HttpStatusCode.OK, await LoginStatusAsync("carol", "new1"));

        // The system user cannot be deleted: 403.
        await client.DeleteJsonAsync("/auth/v1/users/1", HttpStatusCode.Forbidden);
        // Carol a écrit une donnée : elle est utilisée et reste.
        await (await api.LoginAsync("carol", "new1")).PutJsonAsync("/majic/v1/programmes/CAROL", new { description = "d" }, HttpStatusCode.OK);
        // Carol wrote a programme through MajIC just above, so deleting her is 409; dan has
        // written nothing and is deleted with 204, then reads as 404.
        await client.DeleteJsonAsync($"/auth/v1/users/{carol}", HttpStatusCode.Conflict);
        await client.DeleteJsonAsync($"/auth/v1/users/{ad}");
        await client.GetJsonAsync($"/auth/v1/users/{ad}", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task RolesAndRessources_CodeUniqueWithinItsApplication_FilteredByApplication_DeleteRefusedWhileInUse()
    {
        var client = await api.LoginAsync();
        var app1 = await CreateApplicationAsync(client, "RR1");
        var app2 = await CreateApplicationAsync(client, "RR2");
        // Runs the same scenario for roles and ressources; their descriptive field is named
        // description for roles and libelle for ressources, which is why some bodies are
        // dictionaries, since an anonymous object cannot take a property name held in a variable.
        foreach (var (route, label) in new[] { ("roles", "description"), ("ressources", "libelle") })
        {
            var created = await client.PostJsonAsync($"/auth/v1/{route}", new Dictionary<string, object> { ["applicationId"] = app1, ["code"] = "C", [label] = "un" });
            await client.PostJsonAsync($"/auth/v1/{route}", new { applicationId = app1, code = "C" }, HttpStatusCode.Conflict);
            // The same code in another application is accepted, so codes are unique only within
            // their application.
            var second = await client.PostJsonAsync($"/auth/v1/{route}", new { applicationId = app2, code = "C" });
            // Filtering by app2 returns its single item, while the unfiltered list holds both C
            // entries; counting by code keeps data from other tests out of the count.
            Assert.Single((await client.GetJsonAsync($"/auth/v1/{route}?application={app2}")).EnumerateArray());
            Assert.Equal(2, (await client.GetJsonAsync($"/auth/v1/{route}")).EnumerateArray().Count(r => r.GetProperty("code").GetString() == "C"));

            // Roles are edited with PUT and ressources with PATCH.
            var edit = route == "roles" ? HttpMethod.Put : HttpMethod.Patch;
            // Moving the second item into app1, where code C already exists, is 409.
            await client.SendJsonAsync(edit, $"/auth/v1/{route}/{second.Id()}", new { applicationId = app1, code = "C" }, HttpStatusCode.Conflict);
            // SendJsonAsync has no default status, so 200 is passed explicitly.
            var edited = await client.SendJsonAsync(edit, $"/auth/v1/{route}/{second.Id()}", new Dictionary<string, object> { ["applicationId"] = app2, ["code"] = "D", [label] = "deux" }, HttpStatusCode.OK);
            Assert.Equal("deux", (await client.GetJsonAsync($"/auth/v1/{route}/{second.Id()}")).GetProperty(label).GetString());
            Assert.Equal("D", edited.GetProperty("code").GetString());
            await client.DeleteJsonAsync($"/auth/v1/{route}/{second.Id()}");
            await client.GetJsonAsync($"/auth/v1/{route}/{second.Id()}", HttpStatusCode.NotFound);
            // The first item is never edited and keeps app1, so after the loop app1 holds exactly
            // one role and one ressource, both with code C.
            Assert.Equal(app1, created.GetProperty("applicationId").GetInt32());
        }
        // Takes element [0] of each filtered array, the only role and the only ressource of app1
        // at this point.
        var role = (await client.GetJsonAsync($"/auth/v1/roles?application={app1}"))[0].Id();
        var ressource = (await client.GetJsonAsync($"/auth/v1/ressources?application={app1}"))[0].Id();
        // A permission set linking the two puts both in use, so both deletes are 409, while
        // creating a user holding that role still succeeds.
        await client.PostJsonAsync("/auth/v1/permissions", new { roleId = role, ressourceId = ressource, acces = true });
        await client.DeleteJsonAsync($"/auth/v1/roles/{role}", HttpStatusCode.Conflict);
        await client.DeleteJsonAsync($"/auth/v1/ressources/{ressource}", HttpStatusCode.Conflict);
        await client.PostJsonAsync("/auth/v1/users", User("erin", null, role));
        // An unknown role id is 404.
        await client.GetJsonAsync("/auth/v1/roles/999", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task PermissionSets_CreateEditDelete_ListedByRessourceRoleAndUser_WithDispoRessources()
    {
        var client = await api.LoginAsync();
        var app = await CreateApplicationAsync(client, "PERM");
        var otherApp = await CreateApplicationAsync(client, "PERM2");
        var role = (await client.PostJsonAsync("/auth/v1/roles", new { applicationId = app, code = "ADMIN" })).Id();
        var read = (await client.PostJsonAsync("/auth/v1/ressources", new { applicationId = app, code = "READ" })).Id();
        var write = (await client.PostJsonAsync("/auth/v1/ressources", new { applicationId = app, code = "WRITE" })).Id();
        await client.PostJsonAsync("/auth/v1/ressources", new { applicationId = otherApp, code = "ELSE" });
        // Counts ressources the role's permission sets do not cover yet: READ and WRITE of the
        // role's application give 2, and ELSE, in another application, is left out.
        Assert.Equal(2, (await client.GetJsonAsync($"/auth/v1/ressources/dispo/{role}")).GetArrayLength());

        // An unknown role or an unknown ressource is 404 when creating a permission set.
        await client.PostJsonAsync("/auth/v1/permissions", new { roleId = 999, ressourceId = read }, HttpStatusCode.NotFound);
        await client.PostJsonAsync("/auth/v1/permissions", new { roleId = role, ressourceId = 999 }, HttpStatusCode.NotFound);
        var set = await client.PostJsonAsync("/auth/v1/permissions", new { roleId = role, ressourceId = read, acces = true, special = true });
        Assert.True(set.GetProperty("special").GetBoolean());
        // A second set for the same role and ressource is 409 even with other flags.
        await client.PostJsonAsync("/auth/v1/permissions", new { roleId = role, ressourceId = read }, HttpStatusCode.Conflict);
        var dispo = await client.GetJsonAsync($"/auth/v1/ressources/dispo/{role}");
        // Once READ is covered, WRITE is the only ressource still available to the role.
        Assert.Equal(write, Assert.Single(dispo.EnumerateArray()).Id());

        var edited = await client.PatchJsonAsync($"/auth/v1/permissions/{set.Id()}", new { ajout = true });
        Assert.True(edited.GetProperty("ajout").GetBoolean());
        // The PATCH sends only ajout; acces, true before, comes back false, so flags the body
        // omits are reset rather than kept.
        Assert.False(edited.GetProperty("acces").GetBoolean());
        // The set is listed once by role, once by ressource, and appears in the full list.
        Assert.Single((await client.GetJsonAsync($"/auth/v1/permissions/role/{role}")).EnumerateArray());
        Assert.Single((await client.GetJsonAsync($"/auth/v1/permissions/ressource/{read}")).EnumerateArray());
        Assert.Contains((await client.GetJsonAsync("/auth/v1/permissions")).EnumerateArray(), p => p.Id() == set.Id());

        var user = (await client.PostJsonAsync("/auth/v1/users", User("frank", null, role))).Id();
        // Frank holds the ADMIN role, so his permissions for app are exactly the set edited above,
        // and for otherApp there are none.
        Assert.Equal(set.Id(), Assert.Single((await client.GetJsonAsync($"/auth/v1/permissions/user/{user}?application={app}")).EnumerateArray()).Id());
        Assert.Empty((await client.GetJsonAsync($"/auth/v1/permissions/user/{user}?application={otherApp}")).EnumerateArray());
        // An unknown user or role is 404 rather than an empty list.
        await client.GetJsonAsync($"/auth/v1/permissions/user/999?application={app}", HttpStatusCode.NotFound);
        await client.GetJsonAsync($"/auth/v1/permissions/role/999", HttpStatusCode.NotFound);

        // After deletion the set reads as 404.
        await client.DeleteJsonAsync($"/auth/v1/permissions/{set.Id()}");
        await client.GetJsonAsync($"/auth/v1/permissions/{set.Id()}", HttpStatusCode.NotFound);
    }
}
