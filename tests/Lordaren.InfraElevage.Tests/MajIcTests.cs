/*
 * Exercises the MajIC routes end to end on ApiFixture's running program: programmes keyed by a
 * string id and written with PUT, elements, tables that need an existing element, instructions
 * that need an existing table, and links between programmes and elements. Most tests log in with
 * the default credentials, build what they need top-down (element, then table, then instruction)
 * and check reads, PATCH results, deletes and the 404s that follow. xUnit shares one ApiFixture,
 * hence one database, across the class, so programme ids differ per test and list checks look for
 * their own ids. The last test signs its own token to see writes refused when no user id is given.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using GallaTor.Web.Api.Authentication.Jwt;
using Lordaren.Core.Security;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Module MajIC : programmes, éléments, tables, instructions et rattachements des éléments aux programmes.
/// </summary>
public sealed class MajIcTests(ApiFixture fixture) : IClassFixture<ApiFixture>
{
    /// <summary>
    /// Prefix shared by every route in this class.
    /// </summary>
    private const string Root = "/majic/v1";

    /// <summary>
    /// Body of a full element, typePanel 2, with every field set; mode fills modeRechargement and
    /// defaults to 1.
    /// </summary>
    private static object FullElement(string titre, int mode = 1) => new
    {
        typePanel = 2, titre, numColonne = 1, numLigne = 2, description = "Bovins", procDebut = "p_debut", procFin = "p_fin",
        modeRechargement = mode, bdProcDebut = "BD1", bdProcFin = "BD2"
    };

    /// <summary>
    /// Table body tied to elementId; callers pass 999_999 to point at an element that does not
    /// exist.
    /// </summary>
    private static object TableBody(int elementId, string titreTable = "Cheptel") => new
    {
        elementId, titreTable, procDebut = "pd", procChargement = "pc", condEffacement = "an = 2024", nomTableLocale = "T_CHEPTEL",
        procFin = "pf", modeEffacement = 2, bdLocale = "LOC"
    };

    /// <summary>
    /// Instruction body tied to tableId, with every field set, so each one can be checked on the
    /// way back.
    /// </summary>
    private static object InstructionBody(int tableId, string sqlText = "select 1") => new
    {
        tableId, dbConnexion = 1, sqlText, ordre = 3, avecDepartement = true, departement = "29", timeOut = 60
    };

    /// <summary>
    /// Fields expected to be null are checked through ValueKind rather than through this helper.
    /// </summary>
    private static string Str(JsonElement e, string name) => e.GetProperty(name).GetString()!;

    /// <summary>
    /// GetInt32 throws if the property is null or not a number.
    /// </summary>
    private static int Int(JsonElement e, string name) => e.GetProperty(name).GetInt32();

    [Fact]
    public async Task Programmes_are_put_by_their_id_read_and_deleted()
    {
        var client = await fixture.LoginAsync();

        // The first PUT on PRG-A creates it and the second updates it; both answer 200, the
        // PutJsonAsync default.
        var created = await client.PutJsonAsync($"{Root}/programmes/PRG-A", new { description = "Premier" });
        var updated = await client.PutJsonAsync($"{Root}/programmes/PRG-A", new { description = "Modifié" });
        Assert.Equal(("PRG-A", "Premier"), (Str(created, "id"), Str(created, "description")));
        Assert.Equal(("PRG-A", "Modifié"), (Str(updated, "id"), Str(updated, "description")));
        Assert.Equal("Modifié", Str(await client.GetJsonAsync($"{Root}/programmes/PRG-A"), "description"));
        // Exactly one PRG-A among the programmes other tests of the shared fixture may have
        // written.
        Assert.Single((await client.GetJsonAsync($"{Root}/programmes")).EnumerateArray(), p => Str(p, "id") == "PRG-A");

        await client.DeleteJsonAsync($"{Root}/programmes/PRG-A");
        await client.GetJsonAsync($"{Root}/programmes/PRG-A", HttpStatusCode.NotFound);
        // Deleting the programme again once it is gone is 404, not 204.
        await client.DeleteJsonAsync($"{Root}/programmes/PRG-A", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Elements_are_title_panels_or_full_elements_read_updated_and_deleted()
    {
        var client = await fixture.LoginAsync();

        // Le type 1 ne garde que le titre et la position.
        var titre = await client.PostJsonAsync($"{Root}/elements",
            new { typePanel = 1, titre = "Section", numColonne = 3, numLigne = 4, description = "ignorée", modeRechargement = 2 });
        // Type, title, column and row come back as sent.
        Assert.Equal((1, "Section", 3, 4), (Int(titre, "typePanel"), Str(titre, "titre"), Int(titre, "numColonne"), Int(titre, "numLigne")));
        // Description was sent but comes back null, and modeRechargement 2 comes back 0, so a type
        // 1 element keeps only its title and position.
        Assert.Equal((JsonValueKind.Null, 0), (titre.GetProperty("description").ValueKind, Int(titre, "modeRechargement")));

        // Posted with PostAsync rather than PostJsonAsync so the Location header can be read; the
        // status is therefore checked by hand.
        using var response = await client.PostAsync($"{Root}/elements", JsonContent.Create(FullElement("Chargement")));
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        var element = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        var id = element.Id();
        // Only the end of Location is compared, since its start depends on the test server's base
        // address.
        Assert.EndsWith($"{Root}/elements/{id}", response.Headers.Location!.ToString());
        Assert.Equal(("Bovins", "p_debut", "p_fin", 1, "BD1", "BD2"), (Str(element, "description"), Str(element, "procDebut"),
            Str(element, "procFin"), Int(element, "modeRechargement"), Str(element, "bdProcDebut"), Str(element, "bdProcFin")));
        Assert.Equal("Chargement", Str(await client.GetJsonAsync($"{Root}/elements/{id}"), "titre"));
        // The listing also holds the type 1 element created above.
        Assert.Contains((await client.GetJsonAsync($"{Root}/elements")).EnumerateArray(), e => e.Id() == titre.Id());

        var patched = await client.PatchJsonAsync($"{Root}/elements/{id}",
            new { titre = "Rechargement", numColonne = 5, numLigne = 6, description = "Ovins", modeRechargement = 2, bdProcFin = "BD3" });
        Assert.Equal(("Rechargement", 5, 6, "Ovins", 2, "BD3"), (Str(patched, "titre"), Int(patched, "numColonne"),
            Int(patched, "numLigne"), Str(patched, "description"), Int(patched, "modeRechargement"), Str(patched, "bdProcFin")));
        // ProcDebut, set at creation, is absent from the PATCH body and comes back null, so a
        // PATCH replaces fields it omits instead of keeping them.
        Assert.Equal(JsonValueKind.Null, patched.GetProperty("procDebut").ValueKind);

        await client.DeleteJsonAsync($"{Root}/elements/{id}");
        await client.GetJsonAsync($"{Root}/elements/{id}", HttpStatusCode.NotFound);
        // Once the element is deleted, PATCH and DELETE on its id both give 404.
        await client.PatchJsonAsync($"{Root}/elements/{id}", new { titre = "x" }, HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{Root}/elements/{id}", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Tables_need_an_existing_element_and_are_read_updated_and_deleted()
    {
        var client = await fixture.LoginAsync();
        var elementId = (await client.PostJsonAsync($"{Root}/elements", FullElement("Tables"))).Id();

        // An elementId matching no element is 404.
        await client.PostJsonAsync($"{Root}/tables", TableBody(999_999), HttpStatusCode.NotFound);
        var table = await client.PostJsonAsync($"{Root}/tables", TableBody(elementId));
        var id = table.Id();
        Assert.Equal((elementId, "Cheptel", "T_CHEPTEL", 2, "LOC"), (Int(table, "elementId"), Str(table, "titreTable"),
            Str(table, "nomTableLocale"), Int(table, "modeEffacement"), Str(table, "bdLocale")));
        // CondEffacement is not in the creation tuple, so it is checked on the GET.
        Assert.Equal("an = 2024", Str(await client.GetJsonAsync($"{Root}/tables/{id}"), "condEffacement"));
        Assert.Contains((await client.GetJsonAsync($"{Root}/tables")).EnumerateArray(), t => t.Id() == id);

        var patched = await client.PatchJsonAsync($"{Root}/tables/{id}", new { titreTable = "Effectifs", modeEffacement = 1 });
        // ElementId, absent from the PATCH body, keeps its value, while nomTableLocale, also
        // absent, comes back null below.
        Assert.Equal((elementId, "Effectifs", 1), (Int(patched, "elementId"), Str(patched, "titreTable"), Int(patched, "modeEffacement")));
        Assert.Equal(JsonValueKind.Null, patched.GetProperty("nomTableLocale").ValueKind);

        await client.DeleteJsonAsync($"{Root}/tables/{id}");
        await client.GetJsonAsync($"{Root}/tables/{id}", HttpStatusCode.NotFound);
        // Once the table is deleted, PATCH and DELETE on its id both give 404.
        await client.PatchJsonAsync($"{Root}/tables/{id}", new { titreTable = "x", modeEffacement = 0 }, HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{Root}/tables/{id}", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Instructions_need_an_existing_table_and_are_read_updated_and_deleted()
    {
        var client = await fixture.LoginAsync();
        var elementId = (await client.PostJsonAsync($"{Root}/elements", FullElement("Instructions"))).Id();
        var tableId = (await client.PostJsonAsync($"{Root}/tables", TableBody(elementId))).Id();

        // A tableId matching no table is 404.
        await client.PostJsonAsync($"{Root}/instructions", InstructionBody(999_999), HttpStatusCode.NotFound);
        var instruction = await client.PostJsonAsync($"{Root}/instructions", InstructionBody(tableId));
        var id = instruction.Id();
        // Every value sent by InstructionBody comes back, in the order of that body.
        Assert.Equal((tableId, 1, "select 1", 3, true, "29", 60), (Int(instruction, "tableId"), Int(instruction, "dbConnexion"),
            Str(instruction, "sqlText"), Int(instruction, "ordre"), instruction.GetProperty("avecDepartement").GetBoolean(),
            Str(instruction, "departement"), Int(instruction, "timeOut")));
        Assert.Equal("select 1", Str(await client.GetJsonAsync($"{Root}/instructions/{id}"), "sqlText"));
        Assert.Contains((await client.GetJsonAsync($"{Root}/instructions")).EnumerateArray(), i => i.Id() == id);

        var patched = await client.PatchJsonAsync($"{Root}/instructions/{id}", new { dbConnexion = 0, sqlText = "select 2", ordre = 1, timeOut = 5 });
        // AvecDepartement was true and is not sent, so it comes back false; tableId, also not
        // sent, is kept.
        Assert.Equal((tableId, 0, "select 2", false, 5), (Int(patched, "tableId"), Int(patched, "dbConnexion"), Str(patched, "sqlText"),
            patched.GetProperty("avecDepartement").GetBoolean(), Int(patched, "timeOut")));

        await client.DeleteJsonAsync($"{Root}/instructions/{id}");
        await client.GetJsonAsync($"{Root}/instructions/{id}", HttpStatusCode.NotFound);
        // Once the instruction is deleted, PATCH and DELETE on its id both give 404.
        await client.PatchJsonAsync($"{Root}/instructions/{id}", new { sqlText = "x" }, HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{Root}/instructions/{id}", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Programme_elements_are_attached_once_listed_detached_and_all_detached()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{Root}/programmes/PRG-E", new { description = "Liens" });
        var first = (await client.PostJsonAsync($"{Root}/elements", FullElement("Premier"))).Id();
        var second = (await client.PostJsonAsync($"{Root}/elements", FullElement("Second"))).Id();
        // Route of PRG-E's element links, reused by every call below.
        var elements = $"{Root}/programmes/PRG-E/elements";

        // A link is made by a bodyless PUT and answers with progId and elemId.
        var link = await client.PutJsonAsync($"{elements}/{first}", null);
        Assert.Equal(("PRG-E", first), (Str(link, "progId"), Int(link, "elemId")));
        // Putting the same link again also gives 200 with the same pair, and the listing below
        // still holds first only once.
        var again = await client.PutJsonAsync($"{elements}/{first}", null);
        Assert.Equal(("PRG-E", first), (Str(again, "progId"), Int(again, "elemId")));
        await client.PutJsonAsync($"{elements}/{second}", null);
        // An unknown programme or an unknown element is 404.
        await client.PutJsonAsync($"{Root}/programmes/NOPE/elements/{first}", null, HttpStatusCode.NotFound);
        await client.PutJsonAsync($"{elements}/999999", null, HttpStatusCode.NotFound);
        var listed = (await client.GetJsonAsync(elements)).EnumerateArray().ToList();
        // The ids are sorted before being compared with [first, second].
        Assert.Equal([first, second], listed.Select(e => e.Id()).Order());
        // The listing returns the elements themselves, with their titre, not only the link pairs.
        Assert.Equal("Premier", Str(listed.Single(e => e.Id() == first), "titre"));

        await client.DeleteJsonAsync($"{elements}/{first}");
        // Detaching a link that no longer exists is 404.
        await client.DeleteJsonAsync($"{elements}/{first}", HttpStatusCode.NotFound);
        Assert.Equal([second], (await client.GetJsonAsync(elements)).EnumerateArray().Select(e => e.Id()));

        // DELETE on the collection detaches every element; repeating it on an empty list is still
        // 204, while an unknown programme is 404.
        await client.DeleteJsonAsync(elements);
        Assert.Empty((await client.GetJsonAsync(elements)).EnumerateArray());
        await client.DeleteJsonAsync(elements);
        await client.DeleteJsonAsync($"{Root}/programmes/NOPE/elements", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Deleting_an_element_takes_its_links_tables_and_instructions_with_it()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{Root}/programmes/PRG-D", new { description = "Cascade" });
        var elementId = (await client.PostJsonAsync($"{Root}/elements", FullElement("Cascade"))).Id();
        var tableId = (await client.PostJsonAsync($"{Root}/tables", TableBody(elementId))).Id();
        var instructionId = (await client.PostJsonAsync($"{Root}/instructions", InstructionBody(tableId))).Id();
        await client.PutJsonAsync($"{Root}/programmes/PRG-D/elements/{elementId}", null);

        // Deleting the element alone must also remove its programme link, its table and that
        // table's instruction.
        await client.DeleteJsonAsync($"{Root}/elements/{elementId}");
        Assert.Empty((await client.GetJsonAsync($"{Root}/programmes/PRG-D/elements")).EnumerateArray());
        await client.GetJsonAsync($"{Root}/tables/{tableId}", HttpStatusCode.NotFound);
        await client.GetJsonAsync($"{Root}/instructions/{instructionId}", HttpStatusCode.NotFound);
    }

    /// <summary>
    /// Each case is one write route; all must refuse a token that carries no user id.
    /// </summary>
    [Theory]
    [InlineData("POST", "/elements")]
    [InlineData("PATCH", "/elements/1")]
    [InlineData("POST", "/tables")]
    [InlineData("PATCH", "/tables/1")]
    [InlineData("POST", "/instructions")]
    [InlineData("PATCH", "/instructions/1")]
    [InlineData("PUT", "/programmes/PRG-U")]
    [InlineData("PUT", "/programmes/PRG-U/elements/1")]
    public async Task Writes_are_refused_when_the_token_names_no_user(string method, string path)
    {
        // Un jeton valide, mais sans l'identifiant de l'utilisateur.
        var jwt = fixture.Services.GetRequiredService<IOptions<JwtSettings>>().Value;
        // Signed with the issuer, audience and key the running program reads from JwtSettings, so
        // only the missing IdUser claim sets this token apart from a login token.
        var token = new JwtSecurityToken(jwt.Issuer, jwt.Audience, [new Claim(LordarenClaimTypes.Login, "anonyme")],
            expires: DateTime.UtcNow.AddMinutes(5),
            signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwt.Key)), SecurityAlgorithms.HmacSha256));
        // CreateClient gives a client without a login, and the hand-built token becomes its
        // bearer.
        var client = fixture.CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", new JwtSecurityTokenHandler().WriteToken(token));

        // Every case sends an empty JSON object; the 401 carries a problem body whose title is
        // User.NoUser.
        var problem = await client.SendJsonAsync(new HttpMethod(method), Root + path, new { }, HttpStatusCode.Unauthorized);
        Assert.Equal("User.NoUser", Str(problem, "title"));
        // PRG-U still does not exist, so the programme PUT wrote nothing; this relies on no other
        // test creating PRG-U.
        await client.GetJsonAsync($"{Root}/programmes/PRG-U", HttpStatusCode.NotFound);
    }
}
