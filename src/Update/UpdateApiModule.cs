/*
 * Maps the minimal-API endpoints of the "update" module into three route groups. One group answers
 * update checks and serves the updater executable. An "appversions" group reads, registers,
 * enables, disables and deletes application versions, and an "appfiles" group downloads a file by
 * id. Every handler builds a query or command, wraps it with Result.Create, dispatches it through
 * MediatR's ISender inside BindAsync, and turns the returned Result into an HTTP response with a
 * To…Result extension. AddEndpoints is the override that attaches all three groups to the module's
 * route group.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Domain.Update.DTOs;
using GallaTor.Domain.Update.StrongIds;
using GallaTor.Extensions;
using GallaTor.Web.Api;
using Lordaren.Core.Security;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Lordaren.InfraElevage.Update.AppFiles;
using Lordaren.InfraElevage.Update.AppVersions;
using FileResult = GallaTor.Domain.Primitives.FileResult;

namespace Lordaren.InfraElevage.Update
{
    /// <summary>
    /// Endpoint module for the "update" area; its only state is what the base constructor receives.
    /// </summary>
    public sealed class UpdateApiModule : BaseApiModule
    {
        private void MapAppFileEndpoints(IEndpointRouteBuilder app)
        {
            // The group path is relative to the group it is mapped on, so file routes end in
            // "/appfiles/{id}" under the module group.
            RouteGroupBuilder appFiles = app
                .MapGroup("/appfiles")
                .WithTags(BuildTag("AppFiles"));

            // The {id:int} constraint means a non-integer segment does not match this route at
            // all, so the handler only ever sees a parsed int.
            appFiles
                .MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
                {
                    // new(id) is target-typed to the id type the query constructor expects, so the
                    // raw int becomes a strong id here.
                    Result<FileResult> res = await Result.Create(new DownloadAppFileByIdQuery(new(id)))
                                                         .BindAsync(_ => sender.Send(_));

                    // ToGetFileResult is used rather than ToGetResult because the payload is a
                    // FileResult streamed as application/octet-stream.
                    return res.ToGetFileResult(context);
                })
                .WithName("AppFiles_GetById")
                .AllowAnonymous()
                .WithSummary("Permet de télécharger un fichier d'application selon son identifiant unique.")
                .Produces(StatusCodes.Status200OK, contentType: "application/octet-stream")
                ;
        }
        /// <summary>
        /// Maps the version read, write and toggle routes; several later handlers depend on the
        /// route names set here.
        /// </summary>
        private void MapAppVersionEndpoints(IEndpointRouteBuilder app)
        {
            RouteGroupBuilder appVersions = app
                .MapGroup("/appversions")
                .WithTags(BuildTag("AppVersions"));

            appVersions
                .MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
                {
                    Result<AppVersionResponse> res = await Result.Create(new GetAppVersionByIdQuery(new(id)))
                                                                 .BindAsync(_ => sender.Send(_));

                    return res.ToGetResult(context);
                })
                .WithName("AppVersions_GetById")
                .WithSummary("Permet de récupérer une version d'application selon son identifiant unique.")
                .Produces<AppVersionResponse>()
                ;

            // Here id identifies the application, not a version. releaseOnly is an optional
            // query-string flag that stays null when absent, and null is passed through to the
            // query unchanged.
            appVersions
                .MapGet("/latest/{id:int}", async (int id, [FromQuery] bool? releaseOnly, ISender sender, HttpContext context) =>
                {
                    Result<AppVersionResponse> res = await Result.Create(new GetLatestAppVersionByAppIdQuery(new(id), releaseOnly))
                                                                .BindAsync(_ => sender.Send(_));

                    return res.ToGetResult(context);
                })
                .WithName("AppVersions_GetLatestByAppId")
                .AllowAnonymous()
                .WithSummary("Permet de récupérer la dernière version publiée pour une application.")
                .Produces<AppVersionResponse>()
                ;

            appVersions
                .MapPost("/", async ([FromBody] AppVersionRegisterRequest request, ISender sender, HttpContext context) =>
                {
                    // The acting user is read from the IdUser claim, so this route needs an
                    // identity that carries that claim.
                    UserId userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    Result<AppVersionResponse> res = await Result.Create(new RegisterAppVersionCommand(request, userId))
                                                                 .BindAsync(_ => sender.Send(_));

                    // The location lambda reads res.Value.Id. The route name must match the
                    // WithName of the get-by-id endpoint, or the created link cannot be built.
                    return res.ToCreatedAtRoute(context, "AppVersions_GetById", () => new { id = res.Value.Id });
                })
                .WithName("AppVersions_Register")
                .WithSummary("Permet de référencer une nouvelle version d'application.")
                .Produces<AppVersionResponse>(StatusCodes.Status201Created)
                ;

            appVersions
                .MapPatch("{id:int}/enable", async (int id, ISender sender, HttpContext context) =>
                {
                    UserId userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    // Enable and disable share one command and differ only in the boolean: true
                    // here, false in the disable route.
                    Result<AppVersionResponse> res = await Result.Create(new ToggleAvailableAppVersionCommand(new AppVersionId(id), true, userId))
                                                                 .BindAsync(_ => sender.Send(_));

                    return res.ToGetResult(context);
                })
                .WithName("AppVersions_Enable")
                .WithSummary("Permet d'activer une version d'application.")
                .Produces<AppVersionResponse>()
                ;

            appVersions
                .MapPatch("{id:int}/disable", async (int id, ISender sender, HttpContext context) =>
                {
                    UserId userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
                    Result<AppVersionResponse> res = await Result.Create(new ToggleAvailableAppVersionCommand(new AppVersionId(id), false, userId))
                                                                 .BindAsync(_ => sender.Send(_));

                    return res.ToGetResult(context);
                })
                .WithName("AppVersions_Disable")
                .WithSummary("Permet de désactiver une version d'application.")
                .Produces<AppVersionResponse>()
                ;

            appVersions
                .MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
                {
                    // Deletion yields a non-generic Result with no body, which ToDeleteResult maps
                    // to the 204 declared below.
                    Result res = await Result.Create(new DeleteAppVersionCommand(new(id)))
                                             .BindAsync(_ => sender.Send(_));

                    return res.ToDeleteResult(context);
                })
                .WithName("AppVersions_Delete")
                .WithSummary("Permet de supprimer une version d'application.")
                .Produces(StatusCodes.Status204NoContent)
                ;
        }

        /// <summary>
        /// Passes the module name "update" and the one-element collection [1] to the base
        /// constructor.
        /// </summary>
        public UpdateApiModule() : base("update", [1]) { }

        protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
        {
            // The update group is mapped with an empty prefix, so its routes sit directly under
            // the module group beside "/appversions" and "/appfiles".
            MapUpdateEndpoints(moduleGroup);
            MapAppVersionEndpoints(moduleGroup);
            MapAppFileEndpoints(moduleGroup);
        }

        private static void MapUpdateEndpoints(IEndpointRouteBuilder app)
        {
            // The tag is the literal "Update" instead of a BuildTag result.
            RouteGroupBuilder update = app
                .MapGroup(string.Empty)
                .WithTags("Update");

            update
                .MapPost("/check", async ([FromBody] UpdateCheckRequest data, IHttpContextAccessor httpCtx, ISender sender, HttpContext context) =>
                {
                    // The id is the request's full path with "/check" removed. For a full path of
                    // "/a/b/check" it becomes "/a/b". Replace removes every occurrence, not only
                    // the trailing one.
                    string path = httpCtx.HttpContext!.Request.GetFullPath();
                    string id = path.Replace("/check", string.Empty);

                    Result<UpdateCheckResponse> res = await Result.Create(new UpdateCheckCommand(data, id))
                                                                  .BindAsync(_ => sender.Send(_));

                    return res.ToPostResult(context);
                })
                .WithName("UpdateCheck")
                .AllowAnonymous()
                .WithSummary("Permet de vérifier si une mise à jour de l'application est nécessaire ou non.")
                .Produces<UpdateCheckResponse>()
                ;

            update
                .MapGet("/updater", async (ISender sender, HttpContext context) =>
                {
                    // The updater query takes no arguments, so this download always targets the
                    // same updater and not a specific application.
                    Result<FileResult> res = await Result.Create(new DownloadUpdaterQuery())
                                                         .BindAsync(_ => sender.Send(_));

                    return res.ToGetFileResult(context);
                })
                .WithName("UpdaterDownload")
                .AllowAnonymous()
                .WithSummary("Permet de télécharger le dernier exécutable du programme de mise à jour des applications.")
                .Produces(StatusCodes.Status200OK, contentType: "application/octet-stream")
                ;
        }
    }
}
