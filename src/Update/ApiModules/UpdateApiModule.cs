/*
 * Registers the update module's HTTP endpoints under the base group set up by BaseApiModule. Each
 * handler turns route, query or body values into a query or command, sends it through
 * IAppMessenger, and converts the result into a response with a get, post, created, delete or file
 * helper. Register, enable and disable also read the current user id from the claims and pass it
 * on. The app file download, latest version, update check, updater download and available apps
 * endpoints allow anonymous access.
 */
using GallaTor.Domain.Update.DTOs;
using GallaTor.Extensions;
using GallaTor.Messaging;
using Lordaren.InfraElevage.Update.Messaging;
using Lordaren.InfraElevage.Update.Messaging.AppFiles;
using Lordaren.InfraElevage.Update.Messaging.AppVersions;
using GallaTor.Web.Api;
using Microsoft.AspNetCore.Mvc;
using Lordaren.Core.Security;

namespace Lordaren.InfraElevage.Update.ApiModules;

/// <summary>
/// Module pour la gestion des mises à jour de l'application.
/// </summary>
public sealed class UpdateApiModule : BaseApiModule
{
	/// <summary>
	/// The {id:int} constraint keeps non-integer ids from matching this route. The query result is
	/// returned as a file through ToGetFileResult and is declared as application/octet-stream.
	/// </summary>
	private void MapAppFileEndpoints(IEndpointRouteBuilder app)
	{
		app.MapGroup("/appfiles")
			.WithTags(BuildTag("AppFiles"))
			.MapGet("{id:int}",
				async (int id, IAppMessenger messenger, HttpContext context) =>
					(await messenger.SendAsync(new DownloadAppFileByIdQuery(new(id)))).ToGetFileResult(context)
			)
			.WithName("AppFiles_GetById")
			.WithSummary("Permet de télécharger un fichier d'application selon son identifiant unique.")
			.Produces(StatusCodes.Status200OK, contentType: "application/octet-stream")
			.AllowAnonymous();
	}

	private void MapAppVersionEndpoints(IEndpointRouteBuilder app)
	{
		// All app version routes share this group and its tag, and only the latest-version route
		// carries AllowAnonymous.
		RouteGroupBuilder appVersions = app.MapGroup("/appversions").WithTags(BuildTag("AppVersions"));

		appVersions
			.MapGet("{id:int}",
				async (int id, IAppMessenger messenger, HttpContext context) =>
					(await messenger.SendAsync(new GetAppVersionByIdQuery(new(id)))).ToGetResult(context)
			)
			.WithName("AppVersions_GetById")
			.WithSummary("Permet de récupérer une version d'application selon son identifiant unique.")
			.Produces<AppVersionResponse>()
			;
		// releaseOnly is an optional query string value, and it is passed to the query as null
		// when it is absent.
		appVersions
			.MapGet("/latest/{id:int}",
				async (int id, [FromQuery] bool? releaseOnly, IAppMessenger messenger, HttpContext context) =>
					(await messenger.SendAsync(new GetLatestAppVersionByAppIdQuery(new(id), releaseOnly))).ToGetResult(context)
			)
			.WithName("AppVersions_GetLatestByAppId")
			.WithSummary("Permet de récupérer la dernière version publiée pour une application.")
			.Produces<AppVersionResponse>()
			.AllowAnonymous();

		appVersions
			.MapPost("/",
				async ([FromBody] AppVersionRegisterRequest request, IAppMessenger messenger, HttpContext context) =>
				{
					var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
					var result = await messenger.SendAsync(new RegisterAppVersionCommand(request, userId));
					// The created response points at the route named AppVersions_GetById, so that
					// name must match the WithName above. The new id is supplied through a lambda
					// over result.Value rather than being read up front.
					return result.ToCreatedAtRoute(context, "AppVersions_GetById", () => new { result.Value.Id });
				}
			)
			.WithName("AppVersions_Register")
			.WithSummary("Permet de référencer une nouvelle version d'application.")
			.Produces<AppVersionResponse>(StatusCodes.Status201Created)
			;
		// Enable and disable send the same toggle command and differ only in its flag, which is
		// true here and false below.
		appVersions
			.MapPatch("{id:int}/enable",
				async (int id, IAppMessenger messenger, HttpContext context) =>
				{
					var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
					return (await messenger.SendAsync(new ToggleAvailableAppVersionCommand(new(id), true, userId)))
						.ToGetResult(context);
				}
			)
			.WithName("AppVersions_Enable")
			.WithSummary("Permet d'activer une version d'application.")
			.Produces<AppVersionResponse>()
			;
		appVersions
			.MapPatch("{id:int}/disable",
				async (int id, IAppMessenger messenger, HttpContext context) =>
				{
					var userId = context.GetCurrentUserId(LordarenClaimTypes.IdUser);
					return (await messenger.SendAsync(new ToggleAvailableAppVersionCommand(new(id), false, userId)))
						.ToGetResult(context);
				}
			)
			.WithName("AppVersions_Disable")
			.WithSummary("Permet de désactiver une version d'application.")
			.Produces<AppVersionResponse>()
			;

		// Unlike register, enable and disable, deletion sends no user id. Its result goes through
		// ToDeleteResult, and the endpoint is declared as 204 No Content.
		appVersions.MapDelete("{id:int}",
			async (int id, IAppMessenger messenger, HttpContext context) =>
				(await messenger.SendAsync(new DeleteAppVersionCommand(new(id)))).ToDeleteResult(context))
			.WithName("AppVersions_Delete")
			.WithSummary("Permet de supprimer une version d'application.")
			.Produces(StatusCodes.Status204NoContent)
			;
	}

	/// <inheritdoc />
	public UpdateApiModule() : base("update", [1]) { }

	/// <inheritdoc />
	protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
	{
		// All three groups are mapped onto the same module group, and their prefixes (empty,
		// /appversions and /appfiles) keep them apart.
		MapUpdateEndpoints(moduleGroup);
		MapAppVersionEndpoints(moduleGroup);
		MapAppFileEndpoints(moduleGroup);
	}

	private static void MapUpdateEndpoints(IEndpointRouteBuilder app)
	{
		// The empty prefix places these routes directly under the module group rather than under a
		// sub-path.
		RouteGroupBuilder update = app.MapGroup(string.Empty).WithTags("Update");

		update
			.MapPost("/check",
				async ([FromBody] UpdateCheckRequest data, IHttpContextAccessor httpCtx, IAppMessenger messenger,
					HttpContext context) =>
				{
					// The path sent with the check is whatever GetFullPath returns with "/check"
					// removed. string.Replace removes every occurrence, not only the trailing
					// segment.
					var fullPath = httpCtx.HttpContext!.Request.GetFullPath().Replace("/check", string.Empty);
					return (await messenger.SendAsync(new UpdateCheckCommand(data, fullPath))).ToPostResult(context);
				}
			)
			.WithName("UpdateCheck")
			.WithSummary(
				"Permet de vérifier si une mise à jour de l'application est nécessaire ou non.")
			.Produces<UpdateCheckResponse>()
			.AllowAnonymous();

		// The updater download takes no parameters, and its result is returned as an octet-stream
		// file like the app file download.
		update
			.MapGet("/updater",
				async (IAppMessenger messenger, HttpContext context) =>
					(await messenger.SendAsync(new DownloadUpdaterQuery()))
					.ToGetFileResult(context)
			)
			.WithName("UpdaterDownload")
			.WithSummary(
				"Permet de télécharger le dernier exécutable du programme de mise à jour des applications.")
			.Produces(StatusCodes.Status200OK, contentType: "application/octet-stream")
			.AllowAnonymous();

		// isRelease is optional and is passed to AvailableAppsQuery as null when the query string
		// omits it.
		update
			.MapGet("/availableapps",
				async ([FromQuery] bool? isRelease, IAppMessenger messenger, HttpContext context)
					=> (await messenger.SendAsync(new AvailableAppsQuery(isRelease))).ToGetResult(context))
			.WithName("UpdateGetAvailableApps")
			.WithSummary("Permet d'obtenir les applications disponibles pour une nouvelle installation.")
			.Produces(StatusCodes.Status200OK)
			.AllowAnonymous();
	}
}
