/*
 * Registers the minimal-API HTTP endpoints of the "auth" module: a login route, plus create, read,
 * update and delete routes for applications, users, roles, permissions and ressources.
 * BaseApiModule hands its route group to AddEndpoints, and each Map method adds a sub-group with
 * its own tag and routes. Every handler follows the same path. It builds a MediatR command or
 * query from route, query-string and body values, wraps it with Result.Create, sends it through
 * ISender inside BindAsync, and turns the returned Result into an HTTP response with a To...Result
 * extension that also receives the HttpContext. Only the login group is marked anonymous; the
 * other groups keep whatever authorization the module group carries.
 */
using System.IdentityModel.Tokens.Jwt;

using Lordaren.Authentication.DTOs;
using Lordaren.InfraElevage.Auth.Applications;
using Lordaren.InfraElevage.Auth.Permissions;
using Lordaren.InfraElevage.Auth.Ressources;
using Lordaren.InfraElevage.Auth.Roles;
using Lordaren.InfraElevage.Auth.Users;
using Lordaren.Web.Api;

using GallaTor.Domain.Authentication.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Primitives;
using GallaTor.Web.Api;
using GallaTor.Web.Api.Authentication.Jwt.Login;

using MediatR;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.Auth;

/// <summary>
/// Holds no state of its own. All routing is declared once, when AddEndpoints runs, and handlers
/// receive ISender and HttpContext per request through minimal-API parameter binding.
/// </summary>
public sealed class AuthApiModule : BaseApiModule
{
	/// <summary>
	/// Passes the module name "auth" and the number 1 to BaseApiModule, which is where both are
	/// consumed.
	/// </summary>
	public AuthApiModule()
		: base("auth", 1)
	{ }

	/// <summary>
	/// Each call adds a distinct path prefix (/login, /applications, /users, /ressources, /roles,
	/// /permissions), so no two groups compete for the same route template.
	/// </summary>
	protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
	{
		MapLoginEndpoints(moduleGroup);
		MapApplicationsEndpoints(moduleGroup);
		MapUsersEndpoints(moduleGroup);
		MapRessourcesEndpoints(moduleGroup);
		MapRolesEndpoints(moduleGroup);
		MapPermissionsEndpoints(moduleGroup);
	}

	/// <summary>
	/// Unlike the other groups, this one uses a literal tag rather than BuildTag. AllowAnonymous
	/// lets a caller without a token reach this route, which is the one that issues the JWT.
	/// </summary>
	private static void MapLoginEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/login")
			.WithTags("-- Login --")
			.AllowAnonymous();

		_ = group.MapPost(
				"/",
				async ([FromBody] LoginRequest data, ISender sender, HttpContext context) =>
				{
					// The LoginRequest body becomes a JwtLoginCommand, and the handler's
					// JwtSecurityToken comes back inside a Result. ToJwtTokenResult then writes
					// the response using the HttpContext, and the Produces call below documents
					// that response as a plain-text string.
					Result<JwtSecurityToken> result = await Result.Create(new JwtLoginCommand(data))
						.BindAsync(command => sender.Send(command));

					return result.ToJwtTokenResult(context);
				})
			.WithName("Login")
			.WithSummary("Permet d'authentifier un utilisateur sur une application par le biais de la délivrance d'un JWT Token")
			.Produces<string>(contentType: "text/plain");
	}

	private void MapApplicationsEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/applications")
			.WithTags(BuildTag("Applications"));

		_ = group.MapPost("/", async ([FromBody] ApplicationRequest data, ISender sender, HttpContext context) =>
		{
			Result<ApplicationResponse> result = await Result.Create(new CreateApplicationCommand(data))
				.BindAsync(command => sender.Send(command));

			// The route name must match the WithName of the get-by-id endpoint below, or the link
			// ToCreatedAtRoute builds breaks. The route values are passed as a lambda, so
			// result.Value is not read on this line; the ! relies on that lambda running only when
			// a value exists.
			return result.ToCreatedAtRoute(context, "Applications_GetById", () => new { id = result.Value!.Id });
		})
			.WithName("Applications_Create")
			.WithSummary("Permet la création d'une application")
			.Produces<ApplicationResponse>();

		_ = group.MapGet("/", async (ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<ApplicationResponse>> result = await Result.Create(new GetApplicationsQuery())
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Applications_GetAll")
			.WithSummary("Permet de récupérer toutes les applications")
			.Produces<IReadOnlyCollection<ApplicationResponse>>();

		// The :int constraint means a non-numeric segment such as /applications/abc does not match
		// this route at all. The handler therefore only sees parsed ints, which it wraps in the
		// ApplicationId strong id before building the query.
		_ = group.MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<ApplicationResponse> result = await Result.Create(new GetApplicationByIdQuery(new ApplicationId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Applications_GetById")
			.WithSummary("Permet de récupérer une application à partir de son identifiant unique")
			.Produces<ApplicationResponse>();

		// This route is registered as PATCH, but its result goes through ToPutResult, the same
		// converter the roles PUT route uses; the user PATCH routes use ToPatchResult instead.
		_ = group.MapPatch("{id:int}", async (int id, [FromBody] ApplicationRequest data, ISender sender, HttpContext context) =>
		{
			Result<ApplicationResponse> result = await Result.Create(new UpdateApplicationCommand(new ApplicationId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPutResult(context);
		})
			.WithName("Applications_Update")
			.WithSummary("Permet de modifier une application")
			.Produces<ApplicationResponse>();

		// Delete yields a non-generic Result because there is no entity to return, and the
		// endpoint documents 204 No Content.
		_ = group.MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new DeleteApplicationCommand(new ApplicationId(id)))
				.BindAsync(command => sender.Send(command));

			return result.ToDeleteResult(context);
		})
			.WithName("Applications_Delete")
			.WithSummary("Permet de supprimer une application")
			.Produces((int)StatusCodes.Status204NoContent);
	}

	private void MapUsersEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/users")
			.WithTags(BuildTag("Users"));

		_ = group.MapPost("/", async ([FromBody] CreateUserRequest data, ISender sender, HttpContext context) =>
		{
			Result<UserResponse> result = await Result.Create(new CreateUserCommand(data))
				.BindAsync(command => sender.Send(command));

			// Users_GetById must stay in sync with the WithName further down. Like application
			// creation, this declares Produces<UserResponse>() without a status code, whereas
			// roles, permissions and ressources declare 201 explicitly.
			return result.ToCreatedAtRoute(context, "Users_GetById", () => new { id = result.Value!.Id });
		})
			.WithName("Users_Create")
			.WithSummary("Permet la création d'un utilisateur")
			.Produces<UserResponse>();

		_ = group.MapGet("/", async (ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<UserResponse>> result = await Result.Create(new GetUsersQuery())
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Users_GetAll")
			.WithSummary("Permet de récupérer tous les utilisateurs")
			.Produces<IReadOnlyCollection<UserResponse>>();

		_ = group.MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<UserResponse> result = await Result.Create(new GetUserByIdQuery(new UserId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Users_GetById")
			.WithSummary("Permet de récupérer un utilisateur à partir de son identifiant unique")
			.Produces<UserResponse>();

		// Updates take an UpdateUserRequest body, which is a different type from the
		// CreateUserRequest used on POST.
		_ = group.MapPatch("{id:int}", async (int id, [FromBody] UpdateUserRequest data, ISender sender, HttpContext context) =>
		{
			Result<UserResponse> result = await Result.Create(new UpdateUserCommand(new UserId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPatchResult(context);
		})
			.WithName("Users_Update")
			.WithSummary("Permet de modifier un utilisateur")
			.Produces<UserResponse>();

		_ = group.MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new DeleteUserCommand(new UserId(id)))
				.BindAsync(command => sender.Send(command));

			return result.ToDeleteResult(context);
		})
			.WithName("Users_Delete")
			.WithSummary("Permet de supprimer un utilisateur")
			.Produces((int)StatusCodes.Status204NoContent);

		// Enable and disable share EnableUserCommand and differ only in the boolean: true here,
		// false on /disable. Both paths add a literal segment after {id:int}, so they do not
		// collide with the plain PATCH {id:int} route.
		_ = group.MapPatch("{id:int}/enable", async (int id, ISender sender, HttpContext context) =>
		{
			Result<UserResponse> result = await Result.Create(new EnableUserCommand(new UserId(id), true))
				.BindAsync(command => sender.Send(command));

			return result.ToPatchResult(context);
		})
			.WithName("Users_Enable")
			.WithSummary("Permet d'activer un utilisateur")
			.Produces<UserResponse>();

		_ = group.MapPatch("{id:int}/disable", async (int id, ISender sender, HttpContext context) =>
		{
			Result<UserResponse> result = await Result.Create(new EnableUserCommand(new UserId(id), false))
				.BindAsync(command => sender.Send(command));

			return result.ToPatchResult(context);
		})
			.WithName("Users_Disable")
			.WithSummary("Permet de désactiver un utilisateur")
			.Produces<UserResponse>();

		// This route returns a non-generic Result, so, unlike the other user routes, no response
		// body type is declared with Produces.
		_ = group.MapPatch("{id:int}/change-password", async (int id, [FromBody] ChangePasswordRequest data, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new ChangeUserPasswordCommand(new UserId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPatchResult(context);
		})
			.WithName("Users_ChangePassword")
			.WithSummary("Permet de changer le mot de passe d'un utilisateur");
	}

	private void MapRolesEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/roles")
			.WithTags(BuildTag("Roles"));

		_ = group.MapPost("/", async ([FromBody] RoleRequest role, ISender sender, HttpContext context) =>
		{
			Result<RoleResponse> result = await Result.Create(new CreateRoleCommand(role))
				.BindAsync(command => sender.Send(command));

			return result.ToCreatedAtRoute(context, "Roles_GetById", () => new { id = result.Value!.Id });
		})
			.WithName("Roles_Create")
			.WithSummary("Permet de créer un rôle d'application.")
			.Produces<RoleResponse>(StatusCodes.Status201Created);

		// The application parameter is nullable. GET /roles?application=3 sends GetRolesQuery(3),
		// while GET /roles without the parameter sends GetRolesQuery(null); what null selects is
		// decided by the query handler.
		_ = group.MapGet("/", async ([FromQuery] int? application, ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<RoleResponse>> result = await Result.Create(new GetRolesQuery(application))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Roles_GetAll")
			.WithSummary("Permet de récupérer tous les rôles d'application. Peut être filtré sur une application en particulier.")
			.Produces<IReadOnlyCollection<RoleResponse>>();

		_ = group.MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<RoleResponse> result = await Result.Create(new GetRoleByIdQuery(new RoleId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Roles_GetById")
			.WithSummary("Permet de récupérer un rôle d'application à partir de son identifiant unique")
			.Produces<RoleResponse>();

		// Roles are edited with PUT and EditRoleCommand, whereas applications, users, permissions
		// and ressources use PATCH.
		_ = group.MapPut("{id:int}", async (int id, [FromBody] RoleRequest data, ISender sender, HttpContext context) =>
		{
			Result<RoleResponse> result = await Result.Create(new EditRoleCommand(new RoleId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPutResult(context);
		})
			.WithName("Roles_Edit")
			.WithSummary("Permet de modifier un rôle d'application")
			.Produces<RoleResponse>();

		_ = group.MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new DeleteRoleCommand(new RoleId(id)))
				.BindAsync(command => sender.Send(command));

			return result.ToDeleteResult(context);
		})
			.WithName("Roles_Delete")
			.WithSummary("Permet de supprimer un rôle d'application")
			.Produces((int)StatusCodes.Status204NoContent);
	}

	private void MapPermissionsEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/permissions")
			.WithTags(BuildTag("Permissions"));

		// The body parameter is named role but is a CreatePermissionRequest; the PATCH route below
		// takes a separate UpdatePermissionRequest.
		_ = group.MapPost("/", async ([FromBody] CreatePermissionRequest role, ISender sender, HttpContext context) =>
		{
			Result<PermissionResponse> result = await Result.Create(new CreatePermissionCommand(role))
				.BindAsync(command => sender.Send(command));

			return result.ToCreatedAtRoute(context, "Permissions_GetById", () => new { id = result.Value!.Id });
		})
			.WithName("Permissions_Create")
			.WithSummary("Permet de créer un jeu de permissions pour un rôle sur une ressource.")
			.Produces<PermissionResponse>(StatusCodes.Status201Created);

		_ = group.MapGet("/", async (ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<PermissionResponse>> result = await Result.Create(new GetPermissionsQuery())
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Permissions_GetAll")
			.WithSummary("Permet de récupérer tous les jeux de permissions.")
			.Produces<IReadOnlyCollection<PermissionResponse>>();

		_ = group.MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<PermissionResponse> result = await Result.Create(new GetPermissionByIdQuery(new PermissionId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Permissions_GetById")
			.WithSummary("Permet de récupérer un jeu de permission à partir de son identifiant unique")
			.Produces<PermissionResponse>();

		_ = group.MapPatch("{id:int}", async (int id, [FromBody] UpdatePermissionRequest data, ISender sender, HttpContext context) =>
		{
			Result<PermissionResponse> result = await Result.Create(new UpdatePermissionCommand(new PermissionId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPutResult(context);
		})
			.WithName("Permissions_Edit")
			.WithSummary("Permet de modifier un jeu de permissions")
			.Produces<PermissionResponse>();

		_ = group.MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new DeletePermissionCommand(new PermissionId(id)))
				.BindAsync(command => sender.Send(command));

			return result.ToDeleteResult(context);
		})
			.WithName("Permissions_Delete")
			.WithSummary("Permet de supprimer un jeu de permissions")
			.Produces((int)StatusCodes.Status204NoContent);

		// Here application is a non-nullable int bound from the query string, so unlike the roles
		// and ressources listings it is required. A call such as /permissions/user/5 without an
		// application value fails binding before the handler runs. Both ids reach the query as raw
		// ints, not strong ids.
		_ = group.MapGet("/user/{id:int}", async (int id, [FromQuery] int application, ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<PermissionResponse>> result = await Result.Create(new GetPermissionsFromUserQuery(id, application))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Permissions_GetAllFromUser")
			.WithSummary("Permet de récupérer tous les jeux de permissions lié à un utilisateur d'une application.")
			.Produces<IReadOnlyCollection<PermissionResponse>>();

		// The id is passed to GetPermissionsFromRoleQuery as a raw int, not wrapped in RoleId.
		_ = group.MapGet("/role/{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<PermissionResponse>> result = await Result.Create(new GetPermissionsFromRoleQuery(id))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Permissions_GetAllFromRole")
			.WithSummary("Permet de récupérer tous les jeux de permissions lié à un rôle d'application.")
			.Produces<IReadOnlyCollection<PermissionResponse>>();

		// The id is passed as a raw int, like the other per-owner listings under /permissions.
		_ = group.MapGet("/ressource/{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<PermissionResponse>> result = await Result.Create(new GetPermissionsFromRessourceQuery(id))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Permissions_GetAllFromRessource")
			.WithSummary("Permet de récupérer tous les jeux de permissions lié à une ressource d'application.")
			.Produces<IReadOnlyCollection<PermissionResponse>>();
	}

	/// <summary>
	/// AddEndpoints maps this group between users and roles. Its routes mirror the applications
	/// group, with an optional application filter on the listing and one extra lookup by role.
	/// </summary>
	private void MapRessourcesEndpoints(IEndpointRouteBuilder app)
	{
		RouteGroupBuilder group = app.MapGroup("/ressources")
			.WithTags(BuildTag("Ressources"));

		_ = group.MapPost("/", async ([FromBody] RessourceRequest ressource, ISender sender, HttpContext context) =>
		{
			Result<RessourceResponse> result = await Result.Create(new CreateRessourceCommand(ressource))
				.BindAsync(command => sender.Send(command));

			return result.ToCreatedAtRoute(context, "Ressources_GetById", () => new { id = result.Value!.Id });
		})
			.WithName("Ressources_Create")
			.WithSummary("Permet de créer une ressource d'application.")
			.Produces<RessourceResponse>(StatusCodes.Status201Created);

		// This uses the same optional filter as the roles listing: a missing parameter becomes
		// null in GetRessourcesQuery, and GET /ressources?application=2 passes 2.
		_ = group.MapGet("/", async ([FromQuery] int? application, ISender sender, HttpContext context) =>
		{
			Result<IReadOnlyCollection<RessourceResponse>> result = await Result.Create(new GetRessourcesQuery(application))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Ressources_GetAll")
			.WithSummary("Permet de récupérer toutes les ressources d'application. Peut être filtré sur une application en particulier.")
			.Produces<IReadOnlyCollection<RessourceResponse>>();

		_ = group.MapGet("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result<RessourceResponse> result = await Result.Create(new GetRessourceByIdQuery(new RessourceId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Ressources_GetById")
			.WithSummary("Permet de récupérer une ressource d'application à partir de son identifiant unique")
			.Produces<RessourceResponse>();

		// This PATCH route is converted with ToPutResult, as are the application and permission
		// updates.
		_ = group.MapPatch("{id:int}", async (int id, [FromBody] RessourceRequest data, ISender sender, HttpContext context) =>
		{
			Result<RessourceResponse> result = await Result.Create(new UpdateRessourceCommand(new RessourceId(id), data))
				.BindAsync(command => sender.Send(command));

			return result.ToPutResult(context);
		})
			.WithName("Ressources_Update")
			.WithSummary("Permet de modifier une ressource d'application")
			.Produces<RessourceResponse>();

		_ = group.MapDelete("{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			Result result = await Result.Create(new DeleteRessourceCommand(new RessourceId(id)))
				.BindAsync(command => sender.Send(command));

			return result.ToDeleteResult(context);
		})
			.WithName("Ressources_Delete")
			.WithSummary("Permet de supprimer une ressource d'application")
			.Produces((int)StatusCodes.Status204NoContent);

		// The id here is a role id, wrapped in RoleId, not a ressource id, despite sitting under
		// /ressources.
		_ = group.MapGet("/dispo/{id:int}", async (int id, ISender sender, HttpContext context) =>
		{
			// Unlike the per-role listing under /permissions, this handler wraps the id in the
			// RoleId strong id before building the query.
			Result<IReadOnlyCollection<RessourceResponse>> result = await Result.Create(new GetRessourcesDispoRoleQuery(new RoleId(id)))
				.BindAsync(query => sender.Send(query));

			return result.ToGetResult(context);
		})
			.WithName("Ressources_DispoForRole")
			.WithSummary("Permet de récupérer toutes les ressources d'application qui peuvent être affectées à un rôle au travers d'un jeu de permissions.")
			.Produces<IReadOnlyCollection<RessourceResponse>>();
	}
}
