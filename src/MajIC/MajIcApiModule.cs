/*
 * Exposes CRUD-style HTTP endpoints for MajIC programmes, elements, tables and instructions, plus
 * the links between programmes and elements. Every handler follows the same path: it builds a
 * MediatR query or command from route values, the request body and, for writes, the current user
 * id. It wraps the request in a Result and sends it through ISender inside BindAsync. The returned
 * Result is then turned into an HTTP response by a helper chosen per verb. The handlers keep no
 * state, and each request is independent of the others.
 */
using Lordaren.InfraElevage.MajIC.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Extensions;
using GallaTor.Web.Api;
using Lordaren.Core.Security;
using Lordaren.InfraElevage.MajIC.Elements;
using Lordaren.InfraElevage.MajIC.Instructions;
using Lordaren.InfraElevage.MajIC.ProgElements;
using Lordaren.InfraElevage.MajIC.Programmes;
using Lordaren.InfraElevage.MajIC.StrongIds;
using Lordaren.InfraElevage.MajIC.Tables;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.MajIC;

/// <summary>
/// Passes "majic" and 1 to the base module, which owns the route group handed to AddEndpoints; the
/// endpoints here are all relative to that group.
/// </summary>
public sealed class MajIcApiModule()
    : BaseApiModule("majic", 1)
{
    /// <summary>
    /// Registers the four resource groups under distinct prefixes, so no route here can shadow
    /// another and the call order only affects registration sequence.
    /// </summary>
    protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
    {
        MapProgrammesEndpoints(moduleGroup);
        MapElementsEndpoints(moduleGroup);
        MapTablesEndpoints(moduleGroup);
        MapInstructionsEndpoints(moduleGroup);
    }

    /// <summary>
    /// Elements use integer identifiers: each id route carries an int constraint, so a non-numeric
    /// segment does not match the route at all and never reaches a handler.
    /// </summary>
    private void MapElementsEndpoints(IEndpointRouteBuilder app)
    {
        // nameof yields the plain identifier text "Elements", so the tag stays in step with the
        // identifier if it is renamed.
        var group = app.MapGroup("/elements")
            .WithTags(BuildTag(nameof(Elements)));

        group.MapGet(
                pattern: "/",
                handler: async (ISender sender, HttpContext context) =>
                {
                    // Wrapping the query in a Result lets BindAsync run the send as the next step
                    // of a Result chain, and the response helper then maps whatever the chain
                    // produced.
                    var res = await Result.Create(new GetElementsQuery()).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Elements_GetAll")
            .WithSummary("Permet de récupérer tous les éléments MajIC.")
            .Produces<IReadOnlyCollection<ElementResponse>>();

        group.MapGet(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    // The route int is wrapped in ElementId before it reaches the query, so
                    // handlers receive the strong id type, not a bare number.
                    var res = await Result.Create(new GetElementByIdQuery(new ElementId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Elements_GetById")
            .WithSummary("Permet de récupérer un élément MajIC selon son identifiant unique.")
            .Produces<ElementResponse>();

        group.MapPost(
                pattern: "/",
                handler: async (
                    [FromBody] ElementCreateRequest elem,
                    ISender sender,
                    HttpContext context) =>
                {
                    // The user id is read from the claim named by LordarenClaimTypes.IdUser and
                    // travels inside the command; the create and update commands in this module
                    // are built this way, delete commands are not.
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new CreateElementCommand(elem, by)).BindAsync(command =>
                        sender.Send(command));

                    // The route name must stay equal to the WithName of the get-by-id endpoint,
                    // otherwise the Created response cannot link to the new resource; the lambda
                    // defers reading res.Value until the helper invokes it.
                    return res.ToCreatedAtRoute(context, "Elements_GetById", () => new { id = res.Value.Id });
                })
            .WithName("Elements_Create")
            .WithSummary("Permet d'ajouter un nouvel élément MajIC.")
            .Produces<ElementResponse>(201);

        // PATCH takes a partial update body; the result is mapped with ToGetResult, the same
        // helper the GET endpoints use, which matches the 200 ElementResponse declared below.
        group.MapPatch(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    [FromBody] ElementUpdateRequest elem,
                    ISender sender,
                    HttpContext context) =>
                {
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new UpdateElementCommand(new ElementId(id), elem, by)).BindAsync(command =>
                        sender.Send(command));
                    return res.ToGetResult(context);
                })
            .WithName("Elements_Update")
            .WithSummary("Permet de modifier un élément MajIC.")
            .Produces<ElementResponse>();

        // Produces(204) only declares the documented response; the actual status comes from
        // ToDeleteResult.
        group.MapDelete(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new DeleteElementCommand(new ElementId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToDeleteResult(context);
                })
            .WithName("Elements_Delete")
            .WithSummary("Permet de supprimer un élément MajIC.")
            .Produces(204);
    }

    
    /// <summary>
    /// Same shape as the element endpoints, with InstructionId wrapping the integer route value and
    /// instruction DTOs in place of element ones.
    /// </summary>
    private void MapInstructionsEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/instructions")
            .WithTags(BuildTag(nameof(Instructions)));

        group.MapGet(
                pattern: "/",
                handler: async (ISender sender, HttpContext context) =>
                {
                    var res = await Result.Create(new GetInstructionsQuery()).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Instructions_GetAll")
            .WithSummary("Permet de récupérer toutes les instructions MajIC.")
            .Produces<IReadOnlyCollection<InstructionResponse>>();

        group.MapGet(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    // For example a GET on instructions/7 binds id = 7 and sends
                    // GetInstructionByIdQuery(new InstructionId(7)).
                    var res = await Result.Create(new GetInstructionByIdQuery(new InstructionId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Instructions_GetById")
            .WithSummary("Permet de récupérer une instruction MajIC selon son identifiant unique.")
            .Produces<InstructionResponse>();

        // The request body is bound from JSON by FromBody, while ISender and HttpContext are
        // supplied by the framework for each call.
        group.MapPost(
                pattern: "/",
                handler: async (
                    [FromBody] InstructionCreateRequest instr,
                    ISender sender,
                    HttpContext context) =>
                {
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new CreateInstructionCommand(instr, by)).BindAsync(command =>
                        sender.Send(command));

                    // Points the Location link at "Instructions_GetById"; renaming that endpoint
                    // requires changing this string too.
                    return res.ToCreatedAtRoute(context, "Instructions_GetById", () => new { id = res.Value.Id });
                })
            .WithName("Instructions_Create")
            .WithSummary("Permet d'ajouter une nouvelle instruction MajIC.")
            .Produces<InstructionResponse>(201);

        // The instruction id comes from the route, not the body, so the body only carries the
        // fields to change.
        group.MapPatch(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    [FromBody] InstructionUpdateRequest instr,
                    ISender sender,
                    HttpContext context) =>
                {
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new UpdateInstructionCommand(new InstructionId(id), instr, by)).BindAsync(command =>
                        sender.Send(command));
                    return res.ToGetResult(context);
                })
            .WithName("Instructions_Update")
            .WithSummary("Permet de modifier une instruction MajIC.")
            .Produces<InstructionResponse>();

        // Deletion needs only the id; no user id is attached to the command.
        group.MapDelete(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new DeleteInstructionCommand(new InstructionId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToDeleteResult(context);
                })
            .WithName("Instructions_Delete")
            .WithSummary("Permet de supprimer une instruction MajIC.")
            .Produces(204);
    }

    /// <summary>
    /// Programmes use string identifiers with no route constraint, so any segment value reaches the
    /// handlers and is wrapped in ProgrammeId as given.
    /// </summary>
    private void MapProgrammesEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/programmes")
            .WithTags(BuildTag(nameof(Programmes)));

        group.MapGet(
                pattern: "/",
                handler: async (ISender sender, HttpContext context) =>
                {
                    var res = await Result.Create(new GetProgrammesQuery()).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Programmes_GetAll")
            .WithSummary("Permet de récupérer tous les programmes MajIC.")
            .Produces<IReadOnlyCollection<ProgrammeResponse>>();

        // "{id}" has one segment and "{id}/elements" has two, so the programme routes and the
        // element-link routes never match the same path.
        group.MapGet(
                pattern: "{id}",
                handler: async (
                    string id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new GetProgrammeByIdQuery(new ProgrammeId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Programmes_GetById")
            .WithSummary("Permet de récupérer un programme MajIC selon son identifiant unique.")
            .Produces<ProgrammeResponse>();

        // PUT is an upsert keyed by the client-chosen id: both 200 and 201 are declared because
        // the command may update an existing programme or create a new one.
        group.MapPut(
                pattern: "{id}",
                handler: async (
                    string id,
                    [FromBody] ProgrammeRequest prog,
                    ISender sender,
                    HttpContext context) =>
                {
                    var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    // The id from the path, not any value in the body, decides which programme the
                    // command targets.
                    var res = await Result.Create(new PutProgrammeCommand(new ProgrammeId(id), prog, userId))
                        .BindAsync(command => sender.Send(command));
                    // ToPutResult receives the outcome and decides the response for the create or
                    // update case.
                    return res.ToPutResult(context);
                })
            .WithName("Programmes_CreateOrUpdate")
            .WithSummary("Permet de modifier un programme MajIC ou de l'ajouter s'il n'existe pas.")
            .Produces<ProgrammeResponse>()
            .Produces<ProgrammeResponse>(201);

        // Removes the programme itself; separate routes below remove its element links.
        group.MapDelete(
                pattern: "{id}",
                handler: async (
                    string id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new DeleteProgrammeCommand(new ProgrammeId(id))).BindAsync(command =>
                        sender.Send(command));
                    return res.ToDeleteResult(context);
                })
            .WithName("Programmes_Delete")
            .WithSummary("Permet de supprimer un programme MajIC.")
            .Produces(204);

        // Returns the elements attached to the programme, declared as ElementResponse items rather
        // than link records.
        group.MapGet(
                pattern: "{id}/elements",
                handler: async (
                    string id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new GetProgElementsQuery(new ProgrammeId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("ProgrammesById_GetElements")
            .WithSummary("Permet de récupérer la liste des élements rattachés à un programme MajIC.")
            .Produces<IReadOnlyCollection<ElementResponse>>();

        // Deletes every element link of the programme in one call, using only the programme id.
        group.MapDelete(
                pattern: "{id}/elements",
                handler: async (
                    string id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new DeleteProgElementsCommand(new ProgrammeId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToDeleteResult(context);
                })
            .WithName("ProgrammesById_RemoveElements")
            .WithSummary("Permet de supprimer l'ensemble des élements rattachés à un programme MajIC.")
            .Produces(204);

        // Attaching an element takes no body: the programme id and element id in the path fully
        // define the link, and the user id records who made it.
        group.MapPut(
                pattern: "{id}/elements/{eid:int}",
                handler: async (
                    string id,
                    int eid,
                    ISender sender,
                    HttpContext context) =>
                {
                    var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    // Both ids are wrapped in their strong types, so a string programme id and an
                    // integer element id cannot be swapped.
                    var res = await Result.Create(new PutProgElementCommand(new ProgrammeId(id), new ElementId(eid), userId))
                        .BindAsync(command => sender.Send(command));

                    return res.ToPutResult(context);
                })
            .WithName("ProgrammesById_Elements_Create")
            .WithSummary("Permet d'ajouter une programmation d'élément MajIC.")
            .Produces<ProgElementResponse>()
            .Produces<ProgElementResponse>(201);

        // Removes a single link identified by the programme and element pair; the element itself
        // is not targeted by this command.
        group.MapDelete(
                pattern: "{id}/elements/{eid:int}",
                handler: async (
                    string id,
                    int eid,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new DeleteProgElementCommand(new ProgrammeId(id), new ElementId(eid))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToDeleteResult(context);
                })
            .WithName("ProgrammesById_RemoveElement")
            .WithSummary("Permet de supprimer un élement rattaché à un programme MajIC.")
            .Produces(204);
    }

    /// <summary>
    /// Tables mirror the element endpoints, with integer ids wrapped in TableId and table DTOs for
    /// bodies and responses.
    /// </summary>
    private void MapTablesEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/tables")
            .WithTags(BuildTag(nameof(Tables)));

        // Lists every table; the declared response is a read-only collection of TableResponse.
        group.MapGet(
                pattern: "/",
                handler: async (ISender sender, HttpContext context) =>
                {
                    var res = await Result.Create(new GetTablesQuery()).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Tables_GetAll")
            .WithSummary("Permet de récupérer toutes les tables MajIC.")
            .Produces<IReadOnlyCollection<TableResponse>>();

        group.MapGet(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    var res = await Result.Create(new GetTableByIdQuery(new TableId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToGetResult(context);
                })
            .WithName("Tables_GetById")
            .WithSummary("Permet de récupérer une table MajIC selon son identifiant unique.")
            .Produces<TableResponse>();

        // A new table gets its identifier from the command result, which is why the id is read
        // from res.Value for the Location link.
        group.MapPost(
                pattern: "/",
                handler: async (
                    [FromBody] TableCreateRequest tbl,
                    ISender sender,
                    HttpContext context) =>
                {
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new CreateTableCommand(tbl, by)).BindAsync(command =>
                        sender.Send(command));

                    // The anonymous object's property must be named id to fill the {id:int}
                    // parameter of the "Tables_GetById" route.
                    return res.ToCreatedAtRoute(context, "Tables_GetById", () => new { id = res.Value.Id });
                })
            .WithName("Tables_Create")
            .WithSummary("Permet d'ajouter une nouvelle table MajIC.")
            .Produces<TableResponse>(201);

        // The update carries the route id, the partial body and the user id together in one
        // command.
        group.MapPatch(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    [FromBody] TableUpdateRequest tbl,
                    ISender sender,
                    HttpContext context) =>
                {
                    var by = context.GetCurrentUserId(LordarenClaimTypes.IdUser);

                    var res = await Result.Create(new UpdateTableCommand(new TableId(id), tbl, by)).BindAsync(command =>
                        sender.Send(command));
                    return res.ToGetResult(context);
                })
            .WithName("Tables_Update")
            .WithSummary("Permet de modifier une table MajIC.")
            .Produces<TableResponse>();

        // Same deletion flow as the other resources: build the command, send it, map the outcome
        // with ToDeleteResult.
        group.MapDelete(
                pattern: "{id:int}",
                handler: async (
                    int id,
                    ISender sender,
                    HttpContext context) =>
                {
                    // The lambda parameter receives the delete command, even though it is named
                    // query, and passes it unchanged to sender.Send.
                    var res = await Result.Create(new DeleteTableCommand(new TableId(id))).BindAsync(query =>
                        sender.Send(query));
                    return res.ToDeleteResult(context);
                })
            .WithName("Tables_Delete")
            .WithSummary("Permet de supprimer une table MajIC.")
            .Produces(204);
    }
}
