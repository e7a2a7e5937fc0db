/*
 * Exposes the process module's HTTP API for jobs, job types and job schedules as minimal-API
 * endpoints. AddEndpoints takes the module's route group and hands it to three mapping methods,
 * and each of those opens a tagged sub-group and maps its routes to static handlers. Every handler
 * follows the same path: it turns route, query and body values into strong ids and a MediatR query
 * or command, wraps that in Result.Create, sends it through ISender with BindAsync, and converts
 * the Result to an IResult with an extension chosen for the verb. Creating a job, and creating,
 * updating, enabling or disabling a schedule, also read the current user id from the request
 * claims and pass it into the command.
 */
using Lordaren.Core.Security;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Extensions;
using GallaTor.Web.Api;
using Lordaren.InfraElevage.Process.DTOs;
using Lordaren.InfraElevage.Process.Entities;
using Lordaren.InfraElevage.Process.Jobs;
using Lordaren.InfraElevage.Process.JobSchedules;
using Lordaren.InfraElevage.Process.JobTypeInfos;
using Lordaren.InfraElevage.Process.JobTypes;
using Lordaren.InfraElevage.Process.StrongIds;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.Process;

/// <summary>
/// Holds no state of its own; every handler is static and gets ISender and HttpContext through
/// minimal-API parameter binding on each request.
/// </summary>
public sealed class ProcessApiModule : BaseApiModule
{
    /// <summary>
    /// Passes the module name "process" and the number 1 to BaseApiModule, which decides how they
    /// shape the group handed to AddEndpoints.
    /// </summary>
    public ProcessApiModule()
        : base(
              "process", 
              1)
    {
    }

    /// <summary>
    /// Every route mapped below is relative to the group built by the base module; the three
    /// sub-groups use distinct prefixes, so their call order does not affect matching.
    /// </summary>
    protected override void AddEndpoints(
        RouteGroupBuilder moduleGroup)
    {
        this.MapJobsEndpoints(moduleGroup);
        this.MapJobTypesEndpoints(moduleGroup);
        this.MapJobSchedulesEndpoints(moduleGroup);
    }

    private void MapJobsEndpoints(IEndpointRouteBuilder app)
    {
        // Job routes constrain id to Guid, while schedules and types use int, so a segment that is
        // not a Guid never reaches a job handler.
        RouteGroupBuilder appGroup = app.MapGroup("/jobs")
            .WithTags(this.BuildTag("Jobs"));

        appGroup.MapGet(
            "/",
            GetAllJobs)
            .WithName("Jobs_GetAll")
            .WithSummary("Permet de récupérer tous les jobs.")
            .Produces<IReadOnlyCollection<JobResponse>>();

        appGroup.MapPost(
            "/",
            CreateJob)
            .WithName("Jobs_Create")
            .WithSummary("Permet de créer un nouveau job.")
            .Produces<JobResponse>(
                StatusCodes.Status201Created);

        // The name Jobs_GetById is the route CreateJob targets when it builds the response for a
        // created job, so renaming it here breaks that link.
        appGroup.MapGet(
            "{id:Guid}",
            GetJobById)
            .WithName("Jobs_GetById")
            .WithSummary("Permet de récupérer un job par son identifiant unique.")
            .Produces<JobResponse>();

        // Vue élaborée d'un job
        appGroup.MapGet(
            "{id:Guid}/view",
            GetViewById)
            .WithName("Jobs_GetViewById")
            .WithSummary("Permet de récupérer la vue élaborée d'un job par son identifiant unique.")
            .Produces<JobViewResponse>();

        // runnerId is not in the route template, so minimal APIs bind it from the query string, as
        // in PATCH /jobs/{id}/start?runnerId=...
        appGroup.MapPatch(
            "{id:Guid}/start",
            Start)
            .WithName("Jobs_StartById")
            .WithSummary("Permet d'indiquer que le traitement d'un job a démarré.")
            .Produces<JobResponse>();

        // Unlike start, finish takes a JSON body that the handler passes along with the id.
        appGroup.MapPatch(
            "{id:Guid}/finish",
            Finish)
            .WithName("Jobs_FinishById")
            .WithSummary("Permet d'indiquer que le traitement d'un job s'est terminé.")
            .Produces<JobResponse>();

        appGroup.MapDelete(
            "{id:Guid}",
            DeleteJob)
            .WithName("Jobs_Delete")
            .WithSummary("Permet de supprimer un job.")
            .Produces(
                StatusCodes.Status204NoContent);

        // The int constraint makes the status segment numeric, and that number is bound to the
        // handler's JobStatus parameter; the start date of the search comes from the query string.
        appGroup.MapGet(
            "/status/{status:int}",
            GetAllFromStatus)
            .WithName("Jobs_GetAllFromStatus")
            .WithSummary("Permet de récupérer tous les jobs selon le statut et un date de début de recherche.")
            .Produces<IReadOnlyCollection<JobResponse>>();

        // The runner id in the route is only forwarded inside GetJobsStaleQuery; picking out jobs
        // started by another runner is up to that query's handler.
        appGroup.MapGet(
            "/stale/{runnerId:Guid}",
            GetAllStaleJobs)
            .WithName("Jobs_GetAllStaleJobs")
            .WithSummary("Permet de récupérer tous les jobs démarré par un autre JobRunner et non terminés.")
            .Produces<IReadOnlyCollection<JobResponse>>();
    }

    private void MapJobSchedulesEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder scheduleGroup = app.MapGroup("/jobschedules")
            .WithTags(this.BuildTag("JobSchedules"));

        scheduleGroup.MapGet(
            "/",
            GetAllJobSchedules)
            .WithName("JobSchedules_GetAll")
            .WithSummary("Permet de récupérer toutes les programmations de jobs (filtre 'active' possible).")
            .Produces<IReadOnlyCollection<JobScheduleResponse>>();

        // JobSchedules_GetById is the route name CreateJobSchedule uses to point at a newly
        // created schedule.
        scheduleGroup.MapGet(
            "{id:int}",
            GetJobScheduleById)
            .WithName("JobSchedules_GetById")
            .WithSummary("Permet de récupérer une programmation de job selon son identifiant unique.")
            .Produces<JobScheduleResponse>();

        scheduleGroup.MapPost(
            "/",
            CreateJobSchedule)
            .WithName("JobSchedules_Create")
            .WithSummary("Permet de créer une nouvelle programmation de job.")
            .Produces<JobScheduleResponse>(
                StatusCodes.Status201Created);

        // Update, enable and disable are all PATCH on the same int id; enable and disable differ
        // only in the boolean they pass to one toggle command.
        scheduleGroup.MapPatch(
            "{id:int}",
            Update)
            .WithName("JobSchedules_Update")
            .WithSummary("Permet de modifier une programmation de job.")
            .Produces<JobScheduleResponse>();

        scheduleGroup.MapPatch(
            "{id:int}/enable",
            Enable)
            .WithName("JobSchedules_Enable")
            .WithSummary("Permet d'activer une programmation de job.")
            .Produces<JobScheduleResponse>();

        scheduleGroup.MapPatch(
            "{id:int}/disable",
            Disable)
            .WithName("JobSchedules_Disable")
            .WithSummary("Permet de désactiver une programmation de job.")
            .Produces<JobScheduleResponse>();

        scheduleGroup.MapDelete(
            "{id:int}",
            DeleteJobSchedule)
            .WithName("JobSchedules_Delete")
            .WithSummary("Permet de supprimer une programmation de job.")
            .Produces(
                StatusCodes.Status204NoContent);
    }

    private void MapJobTypesEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder typeGroup = app.MapGroup("/jobtypes")
            .WithTags(this.BuildTag("JobTypes"));

        typeGroup.MapGet(
            "/",
            GetAllJobTypes)
            .WithName("JobTypes_GetAll")
            .WithSummary("Permet de récupérer tous les types de jobs.")
            .Produces<IReadOnlyCollection<JobTypeResponse>>();

        typeGroup.MapGet(
            "{id:int}",
            GetJobTypeById)
            .WithName("JobTypes_GetById")
            .WithSummary("Permet de récupérer un type de job selon son identifiant unique.")
            .Produces<JobTypeResponse>();

        // Declares both 200 and 201 because the same PUT either replaces a type or creates it;
        // which status comes back is left to ToPutResult.
        typeGroup.MapPut(
            "{id:int}",
            CreateOrUpdate)
            .WithName("JobTypes_CreateOrUpdate")
            .WithSummary("Permet de modifier un type de job ou de l'ajouter s'il n'existe pas.")
            .Produces<JobTypeResponse>()
            .Produces<JobTypeResponse>(
                StatusCodes.Status201Created);

        typeGroup.MapDelete(
            "{id:int}",
            DeleteJobType)
            .WithName("JobTypes_Delete")
            .WithSummary("Permet de supprimer un type de job.")
            .Produces(
                StatusCodes.Status204NoContent);

        // The literal segment info cannot satisfy the int constraint of {id:int}, so
        // /jobtypes/info does not collide with GetJobTypeById.
        typeGroup.MapGet(
            "/info",
            GetAllInfos)
            .WithName("JobTypes_GetAll_Info")
            .WithSummary("Permet de récupérer toutes informations relatives au contexte courant d'un type de job.")
            .Produces<IReadOnlyCollection<JobTypeInfoResponse>>();

        typeGroup.MapGet(
            "{id:int}/info",
            GetInfoById)
            .WithName("JobTypes_GetById_Info")
            .WithSummary("Permet de récupérer une information relative au contexte courant d'un type de job selon son identifiant unique.")
            .Produces<JobTypeInfoResponse>();
    }

    /// <summary>
    /// Wraps a parameterless query, sends it through MediatR with BindAsync, and lets ToGetResult
    /// turn the outcome into the HTTP response.
    /// </summary>
    private static async Task<IResult> GetAllJobs(
        ISender sender,
        HttpContext context)
    {
        GetJobsQuery query = new();

        Result<IReadOnlyCollection<JobResponse>> result = await Result.Create(query)
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> CreateJob(
        [FromBody] JobRequest jobRequest,
        ISender sender,
        HttpContext context)
    {
        // The user id is taken from the IdUser claim before the command is built, so the creating
        // user travels inside CreateJobCommand with the request body.
        UserId currentUserId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

        Result<JobResponse> result = await Result.Create(new CreateJobCommand(jobRequest, currentUserId))
            .BindAsync(command => sender.Send(command));

        // The route values are passed as a lambda, so result.Value is read inside ToCreatedAtRoute
        // rather than here, and the anonymous property id must match the {id:Guid} parameter of
        // Jobs_GetById.
        return result.ToCreatedAtRoute(
            context,
            "Jobs_GetById",
            () => new
            {
                id = result.Value!.Id
            });
    }

    private static async Task<IResult> GetJobById(
        Guid id,
        ISender sender,
        HttpContext context)
    {
        // The raw Guid from the route is wrapped in JobId so the query carries a typed id rather
        // than a bare Guid.
        Result<JobResponse> result = await Result.Create(new GetJobByIdQuery(new JobId(id)))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> GetViewById(
        Guid id,
        ISender sender,
        HttpContext context)
    {
        // Same flow as GetJobById, but the query returns JobViewResponse, the fuller view of the
        // job.
        Result<JobViewResponse> result = await Result.Create(new GetJobViewByIdQuery(new JobId(id)))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> Start(
        Guid id,
        Guid runnerId,
        ISender sender,
        HttpContext context)
    {
        // Pairs the job id with the caller's runner id in one StartJobCommand, then renders the
        // updated job through ToGetResult as a read would.
        Result<JobResponse> result = await Result.Create(new StartJobCommand(new JobId(id), new JobRunnerId(runnerId)))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> Finish(
        Guid id,
        [FromBody] JobFinishRequest data,
        ISender sender,
        HttpContext context)
    {
        // Combines the route id and the JobFinishRequest body into a single FinishJobCommand.
        Result<JobResponse> result = await Result.Create(new FinishJobCommand(new JobId(id), data))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> DeleteJob(
        Guid id,
        ISender sender,
        HttpContext context)
    {
        // The command yields a Result with no value, which ToDeleteResult renders; the mapping
        // documents 204 for success.
        Result result = await Result.Create(new DeleteJobCommand(new JobId(id)))
            .BindAsync(command => sender.Send(command));

        return result.ToDeleteResult(context);
    }

    /// <summary>
    /// from is a non-nullable DateTime bound from the query string, so a request without it fails
    /// binding before this handler runs.
    /// </summary>
    private static async Task<IResult> GetAllFromStatus(
        JobStatus status,
        [FromQuery] DateTime from,
        ISender sender,
        HttpContext context)
    {
        Result<IReadOnlyCollection<JobResponse>> result = await Result.Create(new GetJobsFromStatusQuery(status, from))
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> GetAllStaleJobs(
        Guid runnerId,
        ISender sender,
        HttpContext context)
    {
        // The runner id is wrapped in JobRunnerId, the same strong id type Start uses, so both
        // endpoints pass a runner in the same form.
        Result<IReadOnlyCollection<JobResponse>> result = await Result.Create(new GetJobsStaleQuery(new JobRunnerId(runnerId)))
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    /// <summary>
    /// active is nullable, so leaving it out passes null into GetJobSchedulesQuery; what null means
    /// compared with true or false is decided by the query's handler.
    /// </summary>
    private static async Task<IResult> GetAllJobSchedules(
        [FromQuery] bool? active,
        ISender sender,
        HttpContext context)
    {
        Result<IReadOnlyCollection<JobScheduleResponse>> result = await Result.Create(new GetJobSchedulesQuery(active))
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> GetJobScheduleById(
        int id,
        ISender sender,
        HttpContext context)
    {
        // Schedule ids are int and are wrapped in JobScheduleId before the query is sent.
        Result<JobScheduleResponse> result = await Result
            .Create(new GetJobScheduleByIdQuery(new JobScheduleId(id)))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> CreateJobSchedule(
        [FromBody] JobScheduleCreateRequest request,
        ISender sender,
        HttpContext context)
    {
        // Reads the creating user from the IdUser claim, as CreateJob does, and sends it with the
        // request body.
        UserId currentUserId = context
            .GetCurrentUserId(LordarenClaimTypes.IdUser);

        Result<JobScheduleResponse> result = await Result
            .Create(new CreateJobScheduleCommand(request, currentUserId))
            .BindAsync(command => sender.Send(command));

        // The anonymous id must match the {id:int} parameter of JobSchedules_GetById for the
        // created route to resolve.
        return result.ToCreatedAtRoute(
            context,
            "JobSchedules_GetById",
            () => new
            {
                id = result.Value!.Id
            });
    }

    private static async Task<IResult> Update(
        int id,
        [FromBody] JobScheduleUpdateRequest request,
        ISender sender,
        HttpContext context)
    {
        // Update carries the user id along with the schedule id and body, as Enable and Disable
        // do, while DeleteJobSchedule does not.
        UserId currentUserId = context
            .GetCurrentUserId(LordarenClaimTypes.IdUser);

        Result<JobScheduleResponse> result = await Result
            .Create(new UpdateJobScheduleCommand(new JobScheduleId(id), request, currentUserId))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> Enable(
        int id,
        ISender sender,
        HttpContext context)
    {
        UserId currentUserId = context
            .GetCurrentUserId(LordarenClaimTypes.IdUser);

        // Passing true asks for activation; Disable sends the same command with false, so both
        // paths share one handler.
        Result<JobScheduleResponse> result = await Result
            .Create(new ToggleActiveJobScheduleCommand(new JobScheduleId(id), true, currentUserId))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> Disable(
        int id,
        ISender sender,
        HttpContext context)
    {
        UserId currentUserId = context
            .GetCurrentUserId(LordarenClaimTypes.IdUser);

        // Passing false asks for deactivation, with the user id still attached to the command.
        Result<JobScheduleResponse> result = await Result
            .Create(new ToggleActiveJobScheduleCommand(new JobScheduleId(id), false, currentUserId))
            .BindAsync(query => sender.Send(query));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> DeleteJobSchedule(
        int id,
        ISender sender,
        HttpContext context)
    {
        // Like DeleteJob, yields a value-less Result rendered by ToDeleteResult.
        Result result = await Result
            .Create(new DeleteJobScheduleCommand(new JobScheduleId(id)))
            .BindAsync(command => sender.Send(command));

        return result.ToDeleteResult(context);
    }

    private static async Task<IResult> GetAllJobTypes(
        ISender sender,
        HttpContext context)
    {
        // Job types are listed with a parameterless query, the same way as GetAllJobs.
        GetJobTypesQuery query = new();

        Result<IReadOnlyCollection<JobTypeResponse>> result = await Result.Create(query)
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> GetJobTypeById(
        int id,
        ISender sender,
        HttpContext context)
    {
        Result<JobTypeResponse> result = await Result.Create(new GetJobTypeByIdQuery(new JobTypeId(id)))
            .BindAsync(command => sender.Send(command));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> CreateOrUpdate(
        int id,
        [FromBody] JobTypeRequest jobType,
        ISender sender,
        HttpContext context)
    {
        // No user id is read for job types, unlike jobs and schedules; the command holds only the
        // typed id and the request body.
        PutJobTypeCommand command = new(new JobTypeId(id), jobType);

        Result<JobTypeResponse> result = await Result.Create(command)
            .BindAsync(command => sender.Send(command));

        // ToPutResult renders the outcome for both the update and the create case declared in the
        // mapping.
        return result.ToPutResult(context);
    }

    private static async Task<IResult> DeleteJobType(
        int id,
        ISender sender,
        HttpContext context)
    {
        // Removes a job type by its int id, wrapped in JobTypeId, and renders the value-less
        // Result through ToDeleteResult.
        Result result = await Result.Create(new DeleteJobTypeCommand(new JobTypeId(id)))
            .BindAsync(command => sender.Send(command));

        return result.ToDeleteResult(context);
    }

    private static async Task<IResult> GetAllInfos(
        ISender sender,
        HttpContext context)
    {
        // Lists context information for every job type through a parameterless query, mirroring
        // GetAllJobTypes.
        GetJobTypeInfosQuery query = new();

        Result<IReadOnlyCollection<JobTypeInfoResponse>> result = await Result.Create(query)
            .BindAsync(q => sender.Send(q));

        return result.ToGetResult(context);
    }

    private static async Task<IResult> GetInfoById(
        int id,
        ISender sender,
        HttpContext context)
    {
        // The info lookup is keyed by JobTypeId, the same id as the job type itself, so
        // /jobtypes/{id}/info returns data for that type.
        Result<JobTypeInfoResponse> result = await Result.Create(new GetJobTypeInfoByIdQuery(new JobTypeId(id)))
            .BindAsync(command => sender.Send(command));

        return result.ToGetResult(context);
    }
}
