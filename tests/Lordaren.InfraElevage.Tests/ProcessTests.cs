/*
 * Exercises the process API end to end through a client logged in via the shared fixture. Job
 * types are put first, then jobs and schedules are created against them, and each test drives
 * state changes, checking the returned JSON and the HTTP status of refused calls. As the
 * assertions show, a job goes from status 0 on creation to 1 when started, then to 2 when finished
 * or 3 when aborted while still waiting. Each test uses its own job type id, from 101 to 106, so
 * its checks stay apart from data left by the other tests sharing the fixture instance.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Module Process : jobs, types de jobs, informations des types et programmations.
/// </summary>
public sealed class ProcessTests(ApiFixture fixture) : IClassFixture<ApiFixture>
{
    /// <summary>
    /// Route prefixes for the three resources. A single item is addressed by appending /{id}, and
    /// an action such as /start or /enable by appending one more segment.
    /// </summary>
    private const string Jobs = "/process/v1/jobs";
    private const string JobTypes = "/process/v1/jobtypes";
    private const string Schedules = "/process/v1/jobschedules";

    /// <summary>
    /// Builds a schedule body with a six-field cron whose first field is the second. With the
    /// defaults the schedule is active and fires at second 0 of every fifth minute; callers vary
    /// only the job type, the active flag and the minute.
    /// </summary>
    private static object Schedule(int jobTypeId, bool active = true, string minute = "*/5") => new
    {
        active, jobTypeId, logLevel = 2, options = "--all", mailIfSuccess = false, mailIfFailure = true,
        cronSecond = "0", cronMinute = minute, cronHour = "*", cronDayOfMonth = "*", cronMonth = "*", cronDayOfWeek = "*",
        description = "Purge"
    };

    /// <summary>
    /// Creates a job of the given type and returns its id as a string. The type must already exist,
    /// since a job for an unknown type is refused with 404.
    /// </summary>
    private static async Task<string> CreateJobAsync(HttpClient client, int jobTypeId)
    {
        var job = await client.PostJsonAsync(Jobs, new { jobTypeId, logLevel = 3, options = "x", mailIfSuccess = true, mailIfFailure = false });
        return job.GetProperty("id").GetString()!;
    }

    [Fact]
    public async Task Jobs_are_created_read_viewed_and_deleted()
    {
        var client = await fixture.LoginAsync();
        // The job type is put before the job so the job can reference it.
        await client.PutJsonAsync($"{JobTypes}/101", new { priority = 1, name = "Export" });

        // Posted with the raw HttpClient instead of the helper so the status code and the Location
        // header can be inspected.
        using var response = await client.PostAsync(Jobs, JsonContent.Create(new { jobTypeId = 101, logLevel = 3 }));
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        var job = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        var id = job.GetProperty("id").GetString()!;
        Assert.EndsWith($"{Jobs}/{id}", response.Headers.Location!.ToString());
        // A new job starts at status 0, echoes logLevel 3 and carries user id 1, the account the
        // fixture logs in with.
        Assert.Equal((0, 3, 1), (job.GetProperty("status").GetInt32(), job.GetProperty("logLevel").GetInt32(), job.GetProperty("userId").GetInt32()));

        Assert.Contains((await client.GetJsonAsync(Jobs)).EnumerateArray(), j => j.GetProperty("id").GetString() == id);
        Assert.Equal(101, (await client.GetJsonAsync($"{Jobs}/{id}")).GetProperty("jobTypeId").GetInt32());
        // The view joins the job with its type name and the creating user's login, here Export and
        // system.
        var view = await client.GetJsonAsync($"{Jobs}/{id}/view");
        Assert.Equal(("Export", "system"), (view.GetProperty("jobTypeName").GetString(), view.GetProperty("userLogin").GetString()));

        await client.DeleteJsonAsync($"{Jobs}/{id}");
        // After deletion the job, its view and a second delete all give 404; a job for the
        // unregistered type 999 is refused the same way.
        await client.GetJsonAsync($"{Jobs}/{id}", HttpStatusCode.NotFound);
        await client.GetJsonAsync($"{Jobs}/{id}/view", HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{Jobs}/{id}", HttpStatusCode.NotFound);
        await client.PostJsonAsync(Jobs, new { jobTypeId = 999, logLevel = 3 }, HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task A_job_is_started_then_finished_once()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{JobTypes}/102", new { priority = 1, name = "Import" });
        // Lower bound for the status queries, one minute in the past in the sortable "s" format,
        // so the job created next falls inside it.
        var since = DateTime.Now.AddMinutes(-1).ToString("s");
        var id = await CreateJobAsync(client, 102);
        Guid runner = Guid.NewGuid(), other = Guid.NewGuid();

        // Finishing a job that was never started is a conflict, so a job has to be started first.
        await client.PatchJsonAsync($"{Jobs}/{id}/finish", new { jobResultCode = 0 }, HttpStatusCode.Conflict);
        // Starting records the runner id and moves the status from 0 to 1. A second start by
        // another runner, or an abort of the running job, is then a conflict.
        var started = await client.PatchJsonAsync($"{Jobs}/{id}/start?runnerId={runner}", null);
        Assert.Equal((1, runner), (started.GetProperty("status").GetInt32(), started.GetProperty("startRunnerId").GetGuid()));
        await client.PatchJsonAsync($"{Jobs}/{id}/start?runnerId={other}", null, HttpStatusCode.Conflict);
        await client.PatchJsonAsync($"{Jobs}/{id}/abort", null, HttpStatusCode.Conflict);

        // True when the job under test appears in a listing, so other jobs in the shared data do
        // not affect the checks.
        bool Has(JsonElement list) => list.EnumerateArray().Any(j => j.GetProperty("id").GetString() == id);
        // The stale listing for a runner id includes jobs started by a different runner: this job
        // shows up when querying other but not when querying runner, which started it.
        Assert.True(Has(await client.GetJsonAsync($"{Jobs}/stale/{other}")));
        Assert.False(Has(await client.GetJsonAsync($"{Jobs}/stale/{runner}")));
        Assert.True(Has(await client.GetJsonAsync($"{Jobs}/status/1?from={since}")));

        // Finishing stores the result code and message and moves the status from 1 to 2. A second
        // finish conflicts, and the finished job leaves the stale listing.
        var finished = await client.PatchJsonAsync($"{Jobs}/{id}/finish", new { jobResultCode = 4, resultMessage = "Fini" });
        Assert.Equal((2, 4, "Fini"), (finished.GetProperty("status").GetInt32(), finished.GetProperty("jobResultCode").GetInt32(),
            finished.GetProperty("resultMessage").GetString()));
        await client.PatchJsonAsync($"{Jobs}/{id}/finish", new { jobResultCode = 0 }, HttpStatusCode.Conflict);
        Assert.False(Has(await client.GetJsonAsync($"{Jobs}/stale/{other}")));
        // The from parameter is a lower time bound: from one minute ago the finished job is listed
        // under status 2, and from one minute ahead it is not.
        Assert.True(Has(await client.GetJsonAsync($"{Jobs}/status/2?from={since}")));
        Assert.False(Has(await client.GetJsonAsync($"{Jobs}/status/2?from={DateTime.Now.AddMinutes(1):s}")));
    }

    [Fact]
    public async Task A_waiting_job_is_aborted_by_the_caller_and_closed()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{JobTypes}/103", new { priority = 1, name = "Calcul" });
        var id = await CreateJobAsync(client, 103);

        // A waiting job at status 0 can be aborted by the caller; it moves to status 3 and records
        // the aborting login.
        var aborted = await client.PatchJsonAsync($"{Jobs}/{id}/abort", null);
        Assert.Equal((3, "system"), (aborted.GetProperty("status").GetInt32(), aborted.GetProperty("abortedBy").GetString()));
        // Once aborted the job is closed, so a second abort and a start both conflict, while an
        // unknown job id gives 404.
        await client.PatchJsonAsync($"{Jobs}/{id}/abort", null, HttpStatusCode.Conflict);
        await client.PatchJsonAsync($"{Jobs}/{id}/start?runnerId={Guid.NewGuid()}", null, HttpStatusCode.Conflict);
        await client.PatchJsonAsync($"{Jobs}/{Guid.NewGuid()}/abort", null, HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Job_types_are_put_listed_and_deleted_only_when_unused()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{JobTypes}/104", new { priority = 1, name = "Sauvegarde" });
        // PUT on the same id first creates the type and then replaces it, here raising priority
        // from 1 to 5 and adding a description.
        var updated = await client.PutJsonAsync($"{JobTypes}/104", new { priority = 5, name = "Sauvegarde totale", description = "Nuit" });
        Assert.Equal((104, 5, "Sauvegarde totale"), (updated.Id(), updated.GetProperty("priority").GetInt32(), updated.GetProperty("name").GetString()));
        Assert.Equal("Nuit", (await client.GetJsonAsync($"{JobTypes}/104")).GetProperty("description").GetString());
        Assert.Contains((await client.GetJsonAsync(JobTypes)).EnumerateArray(), t => t.Id() == 104);

        // Deleting a type is refused with 409 while a job uses it, and again while a schedule uses
        // it. Only once both are removed does the delete succeed, after which reads and deletes
        // give 404.
        var id = await CreateJobAsync(client, 104);
        await client.DeleteJsonAsync($"{JobTypes}/104", HttpStatusCode.Conflict);
        await client.DeleteJsonAsync($"{Jobs}/{id}");
        var schedule = await client.PostJsonAsync(Schedules, Schedule(104));
        await client.DeleteJsonAsync($"{JobTypes}/104", HttpStatusCode.Conflict);
        await client.DeleteJsonAsync($"{Schedules}/{schedule.Id()}");
        await client.DeleteJsonAsync($"{JobTypes}/104");
        await client.GetJsonAsync($"{JobTypes}/104", HttpStatusCode.NotFound);
        await client.DeleteJsonAsync($"{JobTypes}/104", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Job_type_infos_give_the_last_job_and_the_waiting_count()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{JobTypes}/105", new { priority = 2, name = "Synchro" });
        // A type with no jobs reports zero waiting jobs and a null last job id.
        var empty = await client.GetJsonAsync($"{JobTypes}/105/info");
        Assert.Equal((0, JsonValueKind.Null), (empty.GetProperty("waitingJobs").GetInt32(), empty.GetProperty("lastJobId").ValueKind));

        // Two jobs are created and only the second is started. The info therefore gives the second
        // as last job with status 1 and counts one waiting job, the first, still at status 0.
        await CreateJobAsync(client, 105);
        var last = await CreateJobAsync(client, 105);
        await client.PatchJsonAsync($"{Jobs}/{last}/start?runnerId={Guid.NewGuid()}", null);
        // The list form returns info for every type, and Single also requires type 105 to appear
        // exactly once.
        var info = (await client.GetJsonAsync($"{JobTypes}/info")).EnumerateArray().Single(i => i.Id() == 105);
        Assert.Equal(("Synchro", last, 1, 1), (info.GetProperty("name").GetString(), info.GetProperty("lastJobId").GetString(),
            info.GetProperty("lastJobStatus").GetInt32(), info.GetProperty("waitingJobs").GetInt32()));
        await client.GetJsonAsync($"{JobTypes}/999/info", HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Job_schedules_are_created_updated_toggled_and_deleted()
    {
        var client = await fixture.LoginAsync();
        await client.PutJsonAsync($"{JobTypes}/106", new { priority = 1, name = "Purge" });
        // A schedule for a type that does not exist is refused with 404.
        await client.PostJsonAsync(Schedules, Schedule(999), HttpStatusCode.NotFound);
        var created = await client.PostJsonAsync(Schedules, Schedule(106));
        var id = created.Id();
        Assert.Equal((true, "*/5"), (created.GetProperty("active").GetBoolean(), created.GetProperty("cronMinute").GetString()));

        // The PATCH body leaves out jobTypeId and active. The response still reports type 106, and
        // the enable call below conflicts, so both omitted fields keep their values.
        var updated = await client.PatchJsonAsync($"{Schedules}/{id}", new
        {
            logLevel = 4, options = "--court", mailIfSuccess = true, mailIfFailure = false, cronSecond = "30", cronMinute = "0",
            cronHour = "2", cronDayOfMonth = "*", cronMonth = "*", cronDayOfWeek = "1-5", description = "Purge nocturne"
        });
        Assert.Equal(("--court", "1-5", "Purge nocturne", 106), (updated.GetProperty("options").GetString(),
            updated.GetProperty("cronDayOfWeek").GetString(), updated.GetProperty("description").GetString(), updated.GetProperty("jobTypeId").GetInt32()));
        Assert.Equal("2", (await client.GetJsonAsync($"{Schedules}/{id}")).GetProperty("cronHour").GetString());

        // Enabling an active schedule, or disabling an inactive one, is a conflict. The active
        // query filter selects on that flag, and the unfiltered list includes schedules in both
        // states.
        await client.PatchJsonAsync($"{Schedules}/{id}/enable", null, HttpStatusCode.Conflict);
        Assert.False((await client.PatchJsonAsync($"{Schedules}/{id}/disable", null)).GetProperty("active").GetBoolean());
        await client.PatchJsonAsync($"{Schedules}/{id}/disable", null, HttpStatusCode.Conflict);
        Assert.Contains((await client.GetJsonAsync($"{Schedules}?active=false")).EnumerateArray(), s => s.Id() == id);
        Assert.DoesNotContain((await client.GetJsonAsync($"{Schedules}?active=true")).EnumerateArray(), s => s.Id() == id);
        Assert.Contains((await client.GetJsonAsync(Schedules)).EnumerateArray(), s => s.Id() == id);
        Assert.True((await client.PatchJsonAsync($"{Schedules}/{id}/enable", null)).GetProperty("active").GetBoolean());

        await client.DeleteJsonAsync($"{Schedules}/{id}");
        // After deletion, reads and toggles on the id give 404.
        await client.GetJsonAsync($"{Schedules}/{id}", HttpStatusCode.NotFound);
        await client.PatchJsonAsync($"{Schedules}/{id}/enable", null, HttpStatusCode.NotFound);
    }
}
