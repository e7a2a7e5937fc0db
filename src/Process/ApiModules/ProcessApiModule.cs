/*
 * Maps the minimal-API HTTP endpoints of the "process" module into three route sub-groups: jobs,
 * job types and job schedules. Each handler turns route, query, body and claim values into
 * strongly typed ids or request objects, wraps them in a query or command, and sends it through
 * IAppMessenger. It then converts the returned result into an HTTP response with ToGetResult,
 * ToCreatedAtRoute, ToPutResult or ToDeleteResult. The class holds no state of its own; it only
 * adds routes to the group builder passed to AddEndpoints. The create handlers refer to other
 * endpoints by the names given in WithName, so those names must stay consistent.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Extensions;
using GallaTor.Messaging;
using GallaTor.Messaging.Abstractions;
using GallaTor.Web.Api;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Messaging.JobSchedules;
using Lordaren.InfraElevage.Process.Messaging.JobTypeInfos;
using Lordaren.InfraElevage.Process.Messaging.JobTypes;
using Lordaren.InfraElevage.Process.Messaging.Jobs;
using Lordaren.InfraElevage.Process.StrongIds;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.Process.ApiModules;

/// <summary>
/// Représente le module API dédié aux endpoints du domaine Infraelevage.Process.
/// </summary>
public sealed class ProcessApiModule : BaseApiModule
{
    /// <summary>
    /// Passes the module name "process" and a one-element collection to the base constructor; the
    /// class keeps nothing else.
    /// </summary>
    public ProcessApiModule() : base("process", [1])
    {
    }

    /// <inheritdoc />
    protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
    {
        // Each call adds its own sub-group (/jobs, /jobtypes, /jobschedules) under the module
        // group, so their paths cannot overlap and the call order does not change routing.
        MapJobsEndpoints(moduleGroup);
        MapJobTypesEndpoints(moduleGroup);
        MapJobSchedulesEndpoints(moduleGroup);
    }

    private  void MapJobsEndpoints(IEndpointRouteBuilder app)
    {
        // All job routes share this group, so they get the "/jobs" prefix and the same tag, which
        // BuildTag derives from "Jobs".
        var endpoints = app.MapGroup("/jobs").WithTags(BuildTag("Jobs"));

        // Every handler in this module passes CancellationToken.None, so an aborted HTTP request
        // does not cancel the messenger call.
        endpoints.MapGet("/", async (IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new GetJobsQuery(), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_GetAll")
            .WithSummary("Permet de récupérer tous les jobs.")
            .Produces<IReadOnlyCollection<JobResponse>>();

        // The body is declared nullable and forwarded with the null-forgiving operator, so an
        // empty body is not rejected during binding and reaches CreateJobCommand as null. The
        // creator comes from the IdUser claim of the current user.
        endpoints.MapPost("/", async ([FromBody] JobRequest? jobRequest, IAppMessenger messenger, HttpContext context) =>
            {
                var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                var res = await messenger.SendAsync(new CreateJobCommand(jobRequest!, userId), CancellationToken.None);
                // The anonymous object's property name "id" must match the {id:Guid} placeholder
                // of the route named "Jobs_GetById". Otherwise the Location link of the 201
                // response cannot be built from it.
                return res.ToCreatedAtRoute(context, "Jobs_GetById",
                    () => new { id = res.Value!.Id });
            })
            .WithName("Jobs_Create")
            .WithSummary("Permet de créer un nouveau job.")
            .Produces<JobResponse>(StatusCodes.Status201Created);

        // The Guid constraint makes a non-GUID segment such as /jobs/abc fail to match this route,
        // instead of reaching the handler. The raw Guid is wrapped in JobId before it goes into
        // the query.
        endpoints.MapGet("{id:Guid}", async (Guid id, IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new GetJobByIdQuery(new JobId(id)), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_GetById")
            .WithSummary("Permet de récupérer un job par son identifiant unique.")
            .Produces<JobResponse>();

        // Uses the same id as Jobs_GetById but sends a separate query, and the response is
        // documented as JobViewResponse rather than JobResponse.
        endpoints.MapGet("{id:Guid}/view", async (Guid id, IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new GetJobViewByIdQuery(new JobId(id)), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_GetViewById")
            .WithSummary("Permet de récupérer la vue élaborée d'un job par son identifiant unique.")
            .Produces<JobViewResponse>();

        // runnerId appears neither in the template nor as a body, so minimal APIs bind it from the
        // query string, for example PATCH /jobs/{id}/start?runnerId={guid}. Because it is a
        // non-nullable Guid, a missing or malformed value causes a 400 before the handler runs.
        endpoints.MapPatch("{id:Guid}/start", async (Guid id, Guid runnerId, IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new StartJobCommand(new JobId(id), new JobRunnerId(runnerId)), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_StartById")
            .WithSummary("Permet d'indiquer que le traitement d'un job a démarré.")
            .Produces<JobResponse>();

        // Here the body is non-nullable, so unlike job creation an empty body is rejected during
        // binding. The request is passed unchanged to FinishJobCommand together with the JobId.
        endpoints.MapPatch("{id:Guid}/finish", async (Guid id, [FromBody] JobFinishRequest data, IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new FinishJobCommand(new JobId(id), data), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_FinishById")
            .WithSummary("Permet d'indiquer que le traitement d'un job s'est terminé.")
            .Produces<JobResponse>();

        // Unlike the other job commands, abort records the caller's Login claim through
        // GetCurrentUserInfo, not the IdUser claim.
        endpoints.MapPatch("{id:Guid}/abort", async (Guid id, IAppMessenger messenger, HttpContext context) =>
            {
                var login = context.GetCurrentUserInfo(LordarenClaimTypes.Login);
                var res = await messenger.SendAsync(new AbortJobCommand(new JobId(id), login), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("Jobs_AbortById")
            .WithSummary("Permet d'indiquer que le traitement d'un job doit être stoppé ou abandonné.")
            .Produces<JobResponse>();

        // Documented as 204 No Content; ToDeleteResult builds the actual status from the command
        // result.
        endpoints.MapDelete("{id:Guid}", async (Guid id, IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new DeleteJobCommand(new JobId(id)), CancellationToken.None);
                return res.ToDeleteResult(context);
            })
            .WithName("Jobs_Delete")
            .WithSummary("Permet de supprimer un job.")
            .Produces(StatusCodes.Status204NoContent);

        // The {status:int} constraint requires an integer segment, which is then bound to
        // JobStatus. "from" is a non-nullable DateTime read from the query string, so omitting it
        // or sending an unparsable date yields a 400.
        endpoints.MapGet("/status/{status:int}",
                async (JobStatus status, [FromQuery] DateTime from, IAppMessenger messenger, HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new GetJobsFromStatusQuery(status, from),
                        CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("Jobs_GetAllFromStatus")
            .WithSummary("Permet de récupérer tous les jobs selon le statut et un date de début de recherche.")
            .Produces<IReadOnlyCollection<JobResponse>>();
        
        // The literal "stale" prefix keeps this route apart from the {id:Guid} routes. Here
        // runnerId is taken from the path rather than the query, unlike in the start endpoint.
        endpoints.MapGet("/stale/{runnerId:Guid}",
                async (Guid runnerId, IAppMessenger messenger, HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new GetJobsStaleQuery(new JobRunnerId(runnerId)),
                        CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("Jobs_GetAllStaleJobs")
            .WithSummary("Permet de récupérer tous les jobs démarré par un autre JobRunner et non terminés.")
            .Produces<IReadOnlyCollection<JobResponse>>();
    }

    private  void MapJobSchedulesEndpoints(IEndpointRouteBuilder app)
    {
        // Schedule ids are integers wrapped in JobScheduleId, whereas job ids are GUIDs.
        var endpoints = app.MapGroup("/jobschedules").WithTags(BuildTag("JobSchedules"));

        // "active" is optional. When the query string omits it, null is passed to
        // GetJobSchedulesQuery, while ?active=true or ?active=false passes that value.
        endpoints.MapGet("/",
                async ([FromQuery] bool? active, IAppMessenger messenger, HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new GetJobSchedulesQuery(active), CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("JobSchedules_GetAll")
            .WithSummary("Permet de récupérer toutes les programmations de jobs (filtre 'active' possible).")
            .Produces<IReadOnlyCollection<JobScheduleResponse>>();

        // The int constraint means a non-numeric segment does not match, and the value is wrapped
        // in JobScheduleId before the lookup.
        endpoints.MapGet("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) =>
            {
                var jobScheduleId = new JobScheduleId(id);
                var res = await messenger.SendAsync(new GetJobScheduleByIdQuery(jobScheduleId), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("JobSchedules_GetById")
            .WithSummary("Permet de récupérer une programmation de job selon son identifiant unique.")
            .Produces<JobScheduleResponse>();

        // Follows the same pattern as job creation. A nullable body is forwarded with "!", the
        // creator comes from the IdUser claim, and the Location link points to
        // "JobSchedules_GetById", whose {id:int} placeholder must match the "id" property.
        endpoints.MapPost("/", async ([FromBody] JobScheduleCreateRequest? request, IAppMessenger messenger, HttpContext context) =>
            {
                var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                var res = await messenger.SendAsync(new CreateJobScheduleCommand(request!, userId), CancellationToken.None);
                return res.ToCreatedAtRoute(context, "JobSchedules_GetById",
                    () => new { id = res.Value!.Id });
            })
            .WithName("JobSchedules_Create")
            .WithSummary("Permet de créer une nouvelle programmation de job.")
            .Produces<JobScheduleResponse>(StatusCodes.Status201Created);

        // A nullable body is forwarded as is to UpdateJobScheduleCommand, along with the schedule
        // id and the IdUser claim. The result is mapped like a read, so a success returns the
        // updated schedule.
        endpoints.MapPatch("{id:int}",
                async (int id, [FromBody] JobScheduleUpdateRequest? request, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    var jobScheduleId = new JobScheduleId(id);
                    var res = await messenger.SendAsync(
                        new UpdateJobScheduleCommand(jobScheduleId, request!, userId), CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("JobSchedules_Update")
            .WithSummary("Permet de modifier une programmation de job.")
            .Produces<JobScheduleResponse>();

        // Enable and disable both send ToggleActiveJobScheduleCommand and differ only in the
        // boolean, true here and false in the next endpoint. Both also record the calling user's
        // id.
        endpoints.MapPatch("{id:int}/enable",
                async (int id, IAppMessenger messenger, HttpContext context) =>
                {
                    var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    var jobScheduleId = new JobScheduleId(id);
                    var res = await messenger.SendAsync(
                        new ToggleActiveJobScheduleCommand(jobScheduleId, true, userId), CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("JobSchedules_Enable")
            .WithSummary("Permet d'activer une programmation de job.")
            .Produces<JobScheduleResponse>();

        endpoints.MapPatch("{id:int}/disable",
                async (int id, IAppMessenger messenger, HttpContext context) =>
                {
                    var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    var jobScheduleId = new JobScheduleId(id);
                    var res = await messenger.SendAsync(
                        new ToggleActiveJobScheduleCommand(jobScheduleId, false, userId), CancellationToken.None);
                    return res.ToGetResult(context);
                })
            .WithName("JobSchedules_Disable")
            .WithSummary("Permet de désactiver une programmation de job.")
            .Produces<JobScheduleResponse>();

        // Schedule deletion needs no user id, unlike update and toggle.
        endpoints.MapDelete("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) =>
            {
                var jobScheduleId = new JobScheduleId(id);
                var res = await messenger.SendAsync(new DeleteJobScheduleCommand(jobScheduleId), CancellationToken.None);
                return res.ToDeleteResult(context);
            })
            .WithName("JobSchedules_Delete")
            .WithSummary("Permet de supprimer une programmation de job.")
            .Produces(StatusCodes.Status204NoContent);
    }

    private  void MapJobTypesEndpoints(IEndpointRouteBuilder app)
    {
        // Job type ids are integers wrapped in JobTypeId.
        var endpoints = app.MapGroup("/jobtypes").WithTags(BuildTag("JobTypes"));

        endpoints.MapGet("/", async (IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new GetJobTypesQuery(), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("JobTypes_GetAll")
            .WithSummary("Permet de récupérer tous les types de jobs.")
            .Produces<IReadOnlyCollection<JobTypeResponse>>();

        endpoints.MapGet("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) =>
            {
                var jobTypeId = new JobTypeId(id);
                var res = await messenger.SendAsync(new GetJobTypeByIdQuery(jobTypeId), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("JobTypes_GetById")
            .WithSummary("Permet de récupérer un type de job selon son identifiant unique.")
            .Produces<JobTypeResponse>();

        // PUT either updates or creates the type at the given id, so two success statuses are
        // documented, 200 and 201. ToPutResult picks the status from the command result. The body
        // is non-nullable, so an empty body is rejected during binding.
        endpoints.MapPut("{id:int}", async (int id, [FromBody] JobTypeRequest jobType, IAppMessenger messenger, HttpContext context) =>
            {
                var jobTypeId = new JobTypeId(id);
                var res = await messenger.SendAsync(new PutJobTypeCommand(jobTypeId, jobType), CancellationToken.None);
                return res.ToPutResult(context);
            })
            .WithName("JobTypes_CreateOrUpdate")
            .WithSummary("Permet de modifier un type de job ou de l'ajouter s'il n'existe pas.")
            .Produces<JobTypeResponse>(StatusCodes.Status200OK)
            .Produces<JobTypeResponse>(StatusCodes.Status201Created);

        // Deleting a job type follows the same pattern as the other delete endpoints and is
        // documented as 204 No Content.
        endpoints.MapDelete("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) =>
            {
                var jobTypeId = new JobTypeId(id);
                var res = await messenger.SendAsync(new DeleteJobTypeCommand(jobTypeId), CancellationToken.None);
                return res.ToDeleteResult(context);
            })
            .WithName("JobTypes_Delete")
            .WithSummary("Permet de supprimer un type de job.")
            .Produces(StatusCodes.Status204NoContent);

        // The literal segment "info" cannot satisfy the {id:int} constraint, so /jobtypes/info
        // never reaches the GetById handler.
        endpoints.MapGet("/info", async (IAppMessenger messenger, HttpContext context) =>
            {
                var res = await messenger.SendAsync(new GetJobTypeInfosQuery(), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("JobTypes_GetAll_Info")
            .WithSummary("Permet de récupérer toutes informations relatives au contexte courant d'un type de job.")
            .Produces<IReadOnlyCollection<JobTypeInfoResponse>>();

        // Returns the info for one job type, reusing the same int id wrapped in JobTypeId, through
        // a query separate from GetJobTypeByIdQuery.
        endpoints.MapGet("{id:int}/info", async (int id, IAppMessenger messenger, HttpContext context) =>
            {
                var jobTypeId = new JobTypeId(id);
                var res = await messenger.SendAsync(new GetJobTypeInfoByIdQuery(jobTypeId), CancellationToken.None);
                return res.ToGetResult(context);
            })
            .WithName("JobTypes_GetById_Info")
            .WithSummary(
                "Permet de récupérer une information relative au contexte courant d'un type de job selon son identifiant unique.")
            .Produces<JobTypeInfoResponse>();
    }
}
