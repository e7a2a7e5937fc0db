/*
 * Exposes the MajIC programmes, elements, tables and instructions as minimal-API HTTP endpoints
 * inside this module's route group. Every handler turns route and body values into a query or
 * command, sends it through IAppMessenger, and converts the returned AppResult into an HTTP
 * response with the ToGetResult, ToPutResult, ToDeleteResult or ToCreatedAtRoute extensions. The
 * handlers hold no state of their own, and any behaviour beyond that lives in the message
 * handlers. Write handlers also read the caller's user id from its claims and pass it along. Read
 * and delete handlers do not.
 */
using Lordaren.Core.Security;
using Lordaren.InfraElevage.MajIC.DTOs;
using Lordaren.InfraElevage.MajIC.Messaging.Elements;
using Lordaren.InfraElevage.MajIC.Messaging.Instructions;
using Lordaren.InfraElevage.MajIC.Messaging.ProgElements;
using Lordaren.InfraElevage.MajIC.Messaging.Programmes;
using Lordaren.InfraElevage.MajIC.Messaging.Tables;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Extensions;
using GallaTor.Messaging;
using GallaTor.Web.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OpenApi;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.MajIC.ApiModules;

public sealed class MajIcApiModule : BaseApiModule
{
    public MajIcApiModule() : base("majic", [1]) { }

    /// <summary>
    /// Each call adds its own sub-group under moduleGroup. Because routing matches on the template
    /// and not on registration order, the four groups do not depend on one another.
    /// </summary>
    protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
    {
        MapProgrammesEndpoints(moduleGroup);
        MapElementsEndpoints(moduleGroup);
        MapTablesEndpoints(moduleGroup);
        MapInstructionsEndpoints(moduleGroup);
    }

    /// <summary>
    /// Elements are addressed by integer ids. The {id:int} constraint means a request such as GET
    /// /elements/abc does not match this route at all, so the handler never sees a non-numeric id.
    /// </summary>
    private void MapElementsEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder group = app
            .MapGroup("/elements")
            .WithTags(BuildTag("Elements"));

        // The Produces, WithName and WithSummary calls only add endpoint metadata for OpenAPI and
        // link generation. They do not change what the handler returns.
        group.MapGet("/", async (IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new GetElementsQuery())).ToGetResult(context))
            .Produces<IReadOnlyCollection<ElementResponse>>()
            .WithName("Elements_GetAll")
            .WithSummary("Permet de récupérer tous les éléments MajIC.");

        // The name given here is the target of the link built by Elements_Create. If you rename
        // it, change that route name too.
        group.MapGet("{id:int}", async (int id, IAppMessenger messenger, HttpContext context)
            => (await messenger.SendAsync(new GetElementByIdQuery(new ElementId(id)))).ToGetResult(context))
            .Produces<ElementResponse>()
            .WithName("Elements_GetById")
            .WithSummary("Permet de récupérer un élément MajIC selon son identifiant unique.");

        // The request body is bound from JSON because of [FromBody]. The handler then awaits the
        // command and turns its result into a created response that points at the single-element
        // route.
        group.MapPost("/", async ([FromBody] ElementCreateRequest elem, IAppMessenger messenger, HttpContext context) => 
        {
            // The id is nullable. If the claim is absent, null is passed on to the command, and
            // the command's handler decides what that means.
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            AppResult<ElementResponse> createResult = await messenger.SendAsync(new CreateElementCommand(elem, userId));
            // The route values are given as a lambda, so createResult.Value is not read before
            // ToCreatedAtRoute runs. The anonymous property must stay named id to fill the
            // {id:int} parameter of Elements_GetById.
            return createResult.ToCreatedAtRoute(context, "Elements_GetById", () => new { id = createResult.Value.Id });
        })
        .Produces<ElementResponse>(StatusCodes.Status201Created)
        .WithName("Elements_Create")
        .WithSummary("Permet d'ajouter un nouvel élément MajIC.");

        // PATCH combines the id from the route with the partial body and the caller's id. The
        // result goes through ToGetResult, like a read.
        group.MapPatch("{id:int}", async (int id, [FromBody] ElementUpdateRequest elem, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            return (await messenger.SendAsync(new UpdateElementCommand(new ElementId(id), elem, userId))).ToGetResult(context);
        })
        .Produces<ElementResponse>()
        .WithName("Elements_Update")
        .WithSummary("Permet de modifier un élément MajIC.");

        // Deletion carries only the id and no user id. ToDeleteResult shapes the response, and 204
        // is the success status declared for it.
        group.MapDelete("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteElementCommand(new ElementId(id)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Elements_Delete")
            .WithSummary("Permet de supprimer un élément MajIC.");
    }

    /// <summary>
    /// The instructions group has the same five-route layout as elements and uses InstructionId for
    /// its integer ids.
    /// </summary>
    private void MapInstructionsEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder group = app
            .MapGroup("/instructions")
            .WithTags(BuildTag("Instructions"));

        group.MapGet("/", async (IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new GetInstructionsQuery())).ToGetResult(context))
            .Produces<IReadOnlyCollection<InstructionResponse>>()
            .WithName("Instructions_GetAll")
            .WithSummary("Permet de récupérer toutes les instructions MajIC.");

        group.MapGet("{id:int}", async (int id, IAppMessenger messenger, HttpContext context)
            => (await messenger.SendAsync(new GetInstructionByIdQuery(new InstructionId(id)))).ToGetResult(context))
            .Produces<InstructionResponse>()
            .WithName("Instructions_GetById")
            .WithSummary("Permet de récupérer une instruction MajIC selon son identifiant unique.");

        // Creation attaches the caller's user id to the command and answers with a link to
        // Instructions_GetById.
        group.MapPost("/", async ([FromBody] InstructionCreateRequest instr, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            AppResult<InstructionResponse> createInstruction = await messenger.SendAsync(new CreateInstructionCommand(instr, userId));
            // As with elements, the lambda postpones reading Value until ToCreatedAtRoute calls
            // it. The route name here must match the WithName on the GET by id endpoint above.
            return createInstruction.ToCreatedAtRoute(context, "Instructions_GetById", () => new { id = createInstruction.Value.Id });
        })
        .Produces<InstructionResponse>(StatusCodes.Status201Created)
        .WithName("Instructions_Create")
        .WithSummary("Permet d'ajouter une nouvelle instruction MajIC.");

        // This works like the element update. The route id and the body are sent together in one
        // UpdateInstructionCommand.
        group.MapPatch("{id:int}", async (int id, [FromBody] InstructionUpdateRequest instr, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            return (await messenger.SendAsync(new UpdateInstructionCommand(new InstructionId(id), instr, userId))).ToGetResult(context);
        })
        .Produces<InstructionResponse>()
        .WithName("Instructions_Update")
        .WithSummary("Permet de modifier une instruction MajIC.");

        group.MapDelete("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteInstructionCommand(new InstructionId(id)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Instructions_Delete")
            .WithSummary("Permet de supprimer une instruction MajIC.");
    }

    /// <summary>
    /// Programmes use string ids with no route constraint, so any single path segment is accepted
    /// as an id. Instead of POST and PATCH, the group offers an upsert PUT and nested routes that
    /// manage which elements are attached to a programme.
    /// </summary>
    private void MapProgrammesEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder group = app
            .MapGroup("/programmes")
            .WithTags(BuildTag("Programmes"));

        group.MapGet("/", async (IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new GetProgrammesQuery())).ToGetResult(context))
            .Produces<IReadOnlyCollection<ProgrammeResponse>>()
            .WithName("Programmes_GetAll")
            .WithSummary("Permet de récupérer tous les programmes MajIC.");

        // The raw segment is wrapped in a ProgrammeId. For example, GET /programmes/P01 sends
        // GetProgrammeByIdQuery with the id "P01".
        group.MapGet("{id}", async (string id, IAppMessenger messenger, HttpContext context)
            => (await messenger.SendAsync(new GetProgrammeByIdQuery(new ProgrammeId(id)))).ToGetResult(context))
            .Produces<ProgrammeResponse>()
            .WithName("Programmes_GetById")
            .WithSummary("Permet de récupérer un programme MajIC selon son identifiant unique.");

        // One PUT either replaces or creates the programme. That is why both 200 and 201 are
        // declared, and ToPutResult chooses between them from the command's result.
        group.MapPut("{id}", async (string id, [FromBody] ProgrammeRequest prog, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            return (await messenger.SendAsync(new PutProgrammeCommand(new ProgrammeId(id), prog, userId))).ToPutResult(context);
        })
        .Produces<ProgrammeResponse>()
        .Produces<ProgrammeResponse>(StatusCodes.Status201Created)
        .WithName("Programmes_CreateOrUpdate")
        .WithSummary("Permet de modifier un programme MajIC ou de l'ajouter s'il n'existe pas.");

        // This removes the programme itself. The DELETE on {id}/elements below only removes the
        // programme's element links.
        group.MapDelete("{id}", async (string id, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteProgrammeCommand(new ProgrammeId(id)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Programmes_Delete")
            .WithSummary("Permet de supprimer un programme MajIC.");

        // The target-typed new builds the query's id type from the raw string. The response is a
        // collection of ElementResponse, not of link objects.
        group.MapGet("{id}/elements", async (string id, IAppMessenger messenger, HttpContext context)
            => (await messenger.SendAsync(new GetProgElementsQuery(new(id)))).ToGetResult(context))
            .Produces<IReadOnlyCollection<ElementResponse>>()
            .WithName("ProgrammesById_GetElements")
            .WithSummary("Permet de récupérer la liste des élements rattachés à un programme MajIC.");

        // This clears every element attached to the programme in a single command.
        group.MapDelete("{id}/elements", async (string id, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteProgElementsCommand(new(id)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("ProgrammesById_RemoveElements")
            .WithSummary("Permet de supprimer l'ensemble des élements rattachés à un programme MajIC.");

        // The eid segment is integer-constrained but id is not. For example, PUT
        // /programmes/P01/elements/5 sends PutProgElementCommand built from "P01" and 5, together
        // with the caller's user id.
        group.MapPut("{id}/elements/{eid:int}", async (string id, int eid, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            return (await messenger.SendAsync(new PutProgElementCommand(new(id), new(eid), userId))).ToPutResult(context);
        })
        .Produces<ProgElementResponse>()
        .Produces<ProgElementResponse>(StatusCodes.Status201Created)
        .WithName("ProgrammesById_Elements_Create")
        .WithSummary("Permet d'ajouter une programmation d'élément MajIC.");

        // This deletes a single programme-element link, addressed by both ids. A non-numeric eid
        // does not match this route.
        group.MapDelete("{id}/elements/{eid:int}", async (string id, int eid, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteProgElementCommand(new(id), new(eid)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("ProgrammesById_RemoveElement")
            .WithSummary("Permet de supprimer un élement rattaché à un programme MajIC.");
    }

    /// <summary>
    /// Tables follow the same integer-id create, read, update and delete layout as elements and
    /// instructions.
    /// </summary>
    private void MapTablesEndpoints(IEndpointRouteBuilder app)
    {
        RouteGroupBuilder group = app
            .MapGroup("/tables")
            .WithTags(BuildTag("Tables"));

        group.MapGet("/", async (IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new GetTablesQuery())).ToGetResult(context))
            .Produces<IReadOnlyCollection<TableResponse>>()
            .WithName("Tables_GetAll")
            .WithSummary("Permet de récupérer toutes les tables MajIC.");

        // Tables_Create links to this route by name, so the name and the id parameter must stay as
        // they are.
        group.MapGet("{id:int}", async (int id, IAppMessenger messenger, HttpContext context)
            => (await messenger.SendAsync(new GetTableByIdQuery(new TableId(id)))).ToGetResult(context))
            .Produces<TableResponse>()
            .WithName("Tables_GetById")
            .WithSummary("Permet de récupérer une table MajIC selon son identifiant unique.");

        // Creation reads the user id from the claims and builds the created response from the new
        // table's Id through the deferred lambda.
        group.MapPost("/", async ([FromBody] TableCreateRequest tbl, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            AppResult<TableResponse> createResult = await messenger.SendAsync(new CreateTableCommand(tbl, userId));
            return createResult.ToCreatedAtRoute(context, "Tables_GetById", () => new { id = createResult.Value.Id });
        })
        .Produces<TableResponse>(StatusCodes.Status201Created)
        .WithName("Tables_Create")
        .WithSummary("Permet d'ajouter une nouvelle table MajIC.");

        // The PATCH body is combined with the TableId from the route and the caller's user id.
        group.MapPatch("{id:int}", async (int id, [FromBody] TableUpdateRequest tbl, IAppMessenger messenger, HttpContext context) => 
        {
            UserId? userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
            return (await messenger.SendAsync(new UpdateTableCommand(new TableId(id), tbl, userId))).ToGetResult(context);
        })
        .Produces<TableResponse>()
        .WithName("Tables_Update")
        .WithSummary("Permet de modifier une table MajIC.");

        // As with the other delete routes, only the id is sent, and success is declared as 204.
        group.MapDelete("{id:int}", async (int id, IAppMessenger messenger, HttpContext context) 
            => (await messenger.SendAsync(new DeleteTableCommand(new TableId(id)))).ToDeleteResult(context) )
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Tables_Delete")
            .WithSummary("Permet de supprimer une table MajIC.");
    }
}
