/*
 * Registers the auth module's HTTP endpoints with ASP.NET Core minimal APIs: a login route, plus
 * routes to create, list, read, update and delete applications, users, resources, roles and
 * permissions. AddEndpoints overrides the base module and receives a route group, then calls one
 * Map method per area; each method opens a sub-group and attaches its handlers to it. Every
 * handler follows the same steps. It wraps route, query or body input in a command or query
 * object, sends that object through IAppMessenger, and turns the returned result into an HTTP
 * response with one of the To...Result extensions. The class holds no fields. The route names set
 * with WithName are the only link between each create route and its get-by-id route.
 */
using System.Collections.Generic;
using GallaTor.Authorization.DTOs;
using GallaTor.Domain.Authentication.DTOs;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Web.Api.Authentication.Jwt.Login;
using GallaTor.Messaging;
using GallaTor.Messaging.Abstractions;
using GallaTor.Web.Api;
using Lordaren.InfraElevage.Auth.Messaging.Applications;
using Lordaren.InfraElevage.Auth.Messaging.Permissions;
using Lordaren.InfraElevage.Auth.Messaging.Ressources;
using Lordaren.InfraElevage.Auth.Messaging.Roles;
using Lordaren.InfraElevage.Auth.Messaging.Users;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace Lordaren.InfraElevage.Auth.ApiModules;

/// <summary>
/// Liste des actions de l'API
/// </summary>
public sealed class AuthApiModule : BaseApiModule
{
    /// <summary>
    /// Builds the /applications routes under the builder that AddEndpoints passes in, so their full
    /// paths are the module group's prefix followed by /applications. Each of the five operations
    /// becomes one named route.
    /// </summary>
    private void MapApplicationsEndpoints(IEndpointRouteBuilder app)
    {
        // BuildTag receives the area name, and its result goes to WithTags, which groups these
        // routes under one heading in generated OpenAPI output. The login group instead uses a
        // fixed tag string.
        var group = app.MapGroup("/applications").WithTags(BuildTag("Applications"));

        // FromBody makes the binder read the JSON body into ApplicationRequest. The binder also
        // supplies IAppMessenger from dependency injection and HttpContext from the current
        // request, with no attribute needed for either.
        group.MapPost("/",
            async ([FromBody] ApplicationRequest data, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new CreateApplicationCommand(data));
                    // The route name here is only a string, so it must match the WithName of the
                    // get-by-id route exactly; renaming "Applications_GetById" without updating
                    // this call breaks the link. The id is passed through a lambda, so res.Value
                    // is read only when ToCreatedAtRoute invokes it.
                    return res.ToCreatedAtRoute(context, "Applications_GetById", () => new { id = res.Value.Id });
                })
            .Produces<ApplicationResponse>(StatusCodes.Status200OK)
            .WithName("Applications_Create")
            .WithSummary("Permet la création d'une application");

        group.MapGet("/",
            async (IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The list query takes no filter or paging arguments, so ToGetResult receives
                    // the whole set that the query returns.
                    var res = await messenger.SendAsync(new GetApplicationsQuery());
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<ApplicationResponse>>(StatusCodes.Status200OK)
            .WithName("Applications_GetAll")
            .WithSummary("Permet de récupérer toutes les applications");

        // The int constraint means a path such as /applications/abc does not match this route, and
        // the handler never runs. The relative pattern is appended to the group prefix, which
        // gives /applications/{id}.
        group.MapGet("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The raw route integer is wrapped in ApplicationId before it enters the
                    // query, so the query carries the strong id type rather than a plain number.
                    var res = await messenger.SendAsync(new GetApplicationByIdQuery(new ApplicationId(id)));
                    return res.ToGetResult(context);
                })
            .Produces<ApplicationResponse>(StatusCodes.Status200OK)
            .WithName("Applications_GetById")
            .WithSummary("Permet de récupérer une application à partir de son identifiant unique");

        group.MapPatch("{id:int}",
            async (int id, [FromBody] ApplicationRequest data, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The update combines the id from the path with a full ApplicationRequest
                    // body, which is the same request type that creation uses. Its outcome is
                    // shaped by ToPutResult.
                    var res = await messenger.SendAsync(new UpdateApplicationCommand(new ApplicationId(id), data));
                    return res.ToPutResult(context);
                })
            .Produces<ApplicationResponse>(StatusCodes.Status200OK)
            .WithName("Applications_Update")
            .WithSummary("Permet de modifier une application");

        group.MapDelete("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // Delete sends only the wrapped id. ToDeleteResult builds the response, which
                    // is declared below as 204 No Content with no body.
                    var res = await messenger.SendAsync(new DeleteApplicationCommand(new ApplicationId(id)));
                    return res.ToDeleteResult(context);
                })
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Applications_Delete")
            .WithSummary("Permet de supprimer une application");
    }

    /// <summary>
    /// Constructeur
    /// </summary>
    public AuthApiModule() : base("auth", 1)
    {
    }

    /// <summary>
    /// Ajout des endpoints dans le module
    /// </summary>
    protected override void AddEndpoints(RouteGroupBuilder moduleGroup)
    {
        // Each call adds one area's routes to the same module group. ASP.NET Core fails when two
        // endpoints share a name, so the WithName values across all six Map methods must stay
        // distinct.
        MapLoginEndpoints(moduleGroup);
        MapApplicationsEndpoints(moduleGroup);
        MapUsersEndpoints(moduleGroup);
        MapRessourcesEndpoints(moduleGroup);
        MapRolesEndpoints(moduleGroup);
        MapPermissionsEndpoints(moduleGroup);
    }

    /// <summary>
    /// This method is static and tags its group with a fixed string. It is the only Map method here
    /// that does not call BuildTag.
    /// </summary>
    private static void MapLoginEndpoints(IEndpointRouteBuilder app)
    {
        // Only this group calls AllowAnonymous, so login is reachable before any token exists.
        RouteGroupBuilder group = app.MapGroup("/login")
            .WithTags("-- Login --")
            .AllowAnonymous();

        // The builder returned by the chained calls is discarded explicitly with _, because the
        // chain has already configured the route.
        _ = group.MapPost(
                "/",
                async ([FromBody] LoginRequest data, IAppMessenger messenger, HttpContext context) =>
                {
                    // A login failure reaches ToJwtTokenResult as a failed result, not as an exception.
                    var result = await messenger.SendAsync(new JwtLoginCommand(data));

                    // ToJwtTokenResult turns the login result into the response. The Produces call
                    // below declares a plain-text string body, so the token is documented as raw
                    // text rather than JSON.
                    return result.ToJwtTokenResult(context);
                })
            .WithName("Login")
            .WithSummary("Permet d'authentifier un utilisateur sur une application par le biais de la délivrance d'un JWT Token")
            .Produces<string>(contentType: "text/plain");
    }

    /// <summary>
    /// Besides the usual five operations, this area has three lookups: by user, by role and by
    /// resource. The literal segments user, role and ressource keep those routes separate from the
    /// single-segment {id:int} routes.
    /// </summary>
    private void MapPermissionsEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/permissions").WithTags(BuildTag("Permissions"));

        group.MapPost("/",
            async ([FromBody] CreatePermissionRequest permission, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // Creation binds CreatePermissionRequest, while the edit route binds
                    // UpdatePermissionRequest, so the two bodies can differ in shape.
                    var res = await messenger.SendAsync(new CreatePermissionCommand(permission));
                    // The created response points at Permissions_GetById, and this route declares
                    // status 201.
                    return res.ToCreatedAtRoute(context, "Permissions_GetById", () => new { id = res.Value.Id });
                })
            .Produces<PermissionResponse>(StatusCodes.Status201Created)
            .WithName("Permissions_Create")
            .WithSummary("Permet de créer un jeu de permissions pour un rôle sur une ressource.");

        group.MapGet("/",
            async (IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // No filter is passed here. Filtering by user, role or resource goes through
                    // the dedicated routes further down.
                    var res = await messenger.SendAsync(new GetPermissionsQuery());
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<PermissionResponse>>(StatusCodes.Status200OK)
            .WithName("Permissions_GetAll")
            .WithSummary("Permet de récupérer tous les jeux de permissions.");

        group.MapGet("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The path integer is wrapped in PermissionId, matching the update and delete
                    // routes below.
                    var res = await messenger.SendAsync(new GetPermissionByIdQuery(new PermissionId(id)));
                    return res.ToGetResult(context);
                })
            .Produces<PermissionResponse>(StatusCodes.Status200OK)
            .WithName("Permissions_GetById")
            .WithSummary("Permet de récupérer un jeu de permission à partir de son identifiant unique");

        group.MapPatch("{id:int}",
            async (int id, [FromBody] UpdatePermissionRequest data, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The id from the path and the UpdatePermissionRequest body are sent together
                    // in one command, and ToPutResult shapes the reply.
                    var res = await messenger.SendAsync(new UpdatePermissionCommand(new PermissionId(id), data));
                    return res.ToPutResult(context);
                })
            .Produces<PermissionResponse>(StatusCodes.Status200OK)
            .WithName("Permissions_Edit")
            .WithSummary("Permet de modifier un jeu de permissions");

        group.MapDelete("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // As with the other areas, delete carries only the wrapped id and is declared
                    // as 204.
                    var res = await messenger.SendAsync(new DeletePermissionCommand(new PermissionId(id)));
                    return res.ToDeleteResult(context);
                })
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Permissions_Delete")
            .WithSummary("Permet de supprimer un jeu de permissions");

        // Here application is a non-nullable int bound from the query string. A request without
        // ?application= or with a non-integer value is rejected with 400 by the binder before the
        // handler runs. For example, GET /permissions/user/7?application=2 sends user 7 and
        // application 2.
        group.MapGet("/user/{id:int}",
            async (int id, [FromQuery] int application, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The user id and application are passed as plain integers, not wrapped in
                    // UserId or ApplicationId as the by-id routes are.
                    var res = await messenger.SendAsync(new GetPermissionsFromUserQuery(id, application));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<PermissionResponse>>(StatusCodes.Status200OK)
            .WithName("Permissions_GetAllFromUser")
            .WithSummary("Permet de récupérer tous les jeux de permissions lié à un utilisateur d'une application.");

        group.MapGet("/role/{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The role id from the path reaches the query as a plain integer, without a
                    // RoleId wrapper.
                    var res = await messenger.SendAsync(new GetPermissionsFromRoleQuery(id));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<PermissionResponse>>(StatusCodes.Status200OK)
            .WithName("Permissions_GetAllFromRole")
            .WithSummary("Permet de récupérer tous les jeux de permissions lié à un rôle d'application.");

        group.MapGet("/ressource/{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The resource id also stays a plain integer here, while the resource by-id
                    // routes wrap it in RessourceId.
                    var res = await messenger.SendAsync(new GetPermissionsFromRessourceQuery(id));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<PermissionResponse>>(StatusCodes.Status200OK)
            .WithName("Permissions_GetAllFromRessource")
            .WithSummary("Permet de récupérer tous les jeux de permissions lié à une ressource d'application.");
    }

    /// <summary>
    /// This area covers the five usual operations plus the /dispo lookup. The /dispo lookup is
    /// keyed by role, not by resource.
    /// </summary>
    private void MapRessourcesEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/ressources").WithTags(BuildTag("Ressources"));

        group.MapPost("/",
            async ([FromBody] RessourceRequest ressource, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The RessourceRequest body becomes a create command, and ToCreatedAtRoute
                    // links the new item to Ressources_GetById.
                    var res = await messenger.SendAsync(new CreateRessourceCommand(ressource));
                    return res.ToCreatedAtRoute(context, "Ressources_GetById", () => new { id = res.Value.Id });
                })
            .Produces<RessourceResponse>(StatusCodes.Status201Created)
            .WithName("Ressources_Create")
            .WithSummary("Permet de créer une ressource d'application.");

        // application is an int?, so omitting it binds null instead of failing. GET
        // /ressources?application=3 passes 3 to GetRessourcesQuery, while GET /ressources passes
        // null.
        group.MapGet("/",
            async ([FromQuery] int? application, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new GetRessourcesQuery(application));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<RessourceResponse>>(StatusCodes.Status200OK)
            .WithName("Ressources_GetAll")
            .WithSummary("Permet de récupérer toutes les ressources d'application. Peut être filtré sur une application en particulier.");

        group.MapGet("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The path integer is wrapped in RessourceId before the query is built.
                    var res = await messenger.SendAsync(new GetRessourceByIdQuery(new RessourceId(id)));
                    return res.ToGetResult(context);
                })
            .Produces<RessourceResponse>(StatusCodes.Status200OK)
            .WithName("Ressources_GetById")
            .WithSummary("Permet de récupérer une ressource d'application à partir de son identifiant unique");

        group.MapPatch("{id:int}",
            async (int id, [FromBody] RessourceRequest data, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The update reuses RessourceRequest, the creation body type, together with
                    // the id from the path.
                    var res = await messenger.SendAsync(new UpdateRessourceCommand(new RessourceId(id), data));
                    return res.ToPutResult(context);
                })
            .Produces<RessourceResponse>(StatusCodes.Status200OK)
            .WithName("Ressources_Update")
            .WithSummary("Permet de modifier une ressource d'application");

        group.MapDelete("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // Delete wraps the id in RessourceId and replies through ToDeleteResult.
                    var res = await messenger.SendAsync(new DeleteRessourceCommand(new RessourceId(id)));
                    return res.ToDeleteResult(context);
                })
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Ressources_Delete")
            .WithSummary("Permet de supprimer une ressource d'application");


        // The literal dispo segment keeps this two-segment route apart from the single-segment
        // {id:int} routes of the same group.
        group.MapGet("/dispo/{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // Although this route sits under /ressources, the path id is wrapped as a
                    // RoleId. So /ressources/dispo/4 asks about role 4, not resource 4.
                    var res = await messenger.SendAsync(new GetRessourcesDispoRoleQuery(new RoleId(id)));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<RessourceResponse>>(StatusCodes.Status200OK)
            .WithName("Ressources_DispoForRole")
            .WithSummary("Permet de récupérer toutes les ressources d'application qui peuvent être affectées à un rôle au travers d'un jeu de permissions.");
    }

    /// <summary>
    /// Roles are the only area whose update route is registered with MapPut. The other areas use
    /// MapPatch for updates.
    /// </summary>
    private void MapRolesEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/roles").WithTags(BuildTag("Roles"));

        group.MapPost("/",
            async ([FromBody] RoleRequest role, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    var res = await messenger.SendAsync(new CreateRoleCommand(role));
                    // The created role is linked to Roles_GetById through the id read from
                    // res.Value.
                    return res.ToCreatedAtRoute(context, "Roles_GetById", () => new { id = res.Value.Id });
                })
            .Produces<RoleResponse>(StatusCodes.Status201Created)
            .WithName("Roles_Create")
            .WithSummary("Permet de créer un rôle d'application.");

        group.MapGet("/",
            async ([FromQuery] int? application, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // As with resources, a missing application query value binds null, and that
                    // null goes into GetRolesQuery.
                    var res = await messenger.SendAsync(new GetRolesQuery(application));
                    return res.ToGetResult(context);
                })
            .Produces<IReadOnlyCollection<RoleResponse>>(StatusCodes.Status200OK)
            .WithName("Roles_GetAll")
            .WithSummary("Permet de récupérer tous les rôles d'application. Peut être filtré sur une application en particulier.");

        group.MapGet("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The path integer is wrapped in RoleId for the query.
                    var res = await messenger.SendAsync(new GetRoleByIdQuery(new RoleId(id)));
                    return res.ToGetResult(context);
                })
            .Produces<RoleResponse>(StatusCodes.Status200OK)
            .WithName("Roles_GetById")
            .WithSummary("Permet de récupérer un rôle d'application à partir de son identifiant unique");

        group.MapPut("{id:int}",
            async (int id, [FromBody] RoleRequest data, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // The PUT handler sends the full RoleRequest body, the same type used for
                    // creation, inside EditRoleCommand with the wrapped id.
                    var res = await messenger.SendAsync(new EditRoleCommand(new RoleId(id), data));
                    return res.ToPutResult(context);
                })
            .Produces<RoleResponse>(StatusCodes.Status200OK)
            .WithName("Roles_Edit")
            .WithSummary("Permet de modifier un rôle d'application");

        group.MapDelete("{id:int}",
            async (int id, IAppMessenger messenger,
                    HttpContext context) =>
                {
                    // Delete sends the wrapped RoleId and replies through ToDeleteResult.
                    var res = await messenger.SendAsync(new DeleteRoleCommand(new RoleId(id)));
                    return res.ToDeleteResult(context);
                })
            .Produces(StatusCodes.Status204NoContent)
            .WithName("Roles_Delete")
            .WithSummary("Permet de supprimer un rôle d'application");

    }

    /// <summary>
    /// This area covers the five usual operations plus three per-user actions: enable, disable and
    /// change-password.
    /// </summary>
    private void MapUsersEndpoints(IEndpointRouteBuilder app)
    {
        var group = app.MapGroup("/users").WithTags(BuildTag("Users"));

        group.MapPost("/",
                    async ([FromBody] CreateUserRequest data, IAppMessenger messenger,
                            HttpContext context) =>
                        {
                            // Creation binds CreateUserRequest, while the update route binds
                            // UpdateUserRequest.
                            var res = await messenger.SendAsync(new CreateUserCommand(data));
                            // The created user is linked to Users_GetById, so that name must stay
                            // in step with the WithName below.
                            return res.ToCreatedAtRoute(context, "Users_GetById", () => new { id = res.Value.Id });
                        })
                .Produces<UserResponse>(StatusCodes.Status200OK)
                .WithName("Users_Create")
                .WithSummary("Permet la création d'un utilisateur");

        group.MapGet("/",
                     async (IAppMessenger messenger,
                             HttpContext context) =>
                         {
                             // GetUsersQuery takes no arguments, so every user the query returns
                             // is sent back.
                             var res = await messenger.SendAsync(new GetUsersQuery());
                             return res.ToGetResult(context);
                         })
                 .Produces<IReadOnlyCollection<UserResponse>>(StatusCodes.Status200OK)
                 .WithName("Users_GetAll")
                 .WithSummary("Permet de récupérer tous les utilisateurs");

        group.MapGet("{id:int}",
                     async (int id, IAppMessenger messenger,
                             HttpContext context) =>
                         {
                             // The path integer is wrapped in UserId, which all the per-user
                             // routes below also do.
                             var res = await messenger.SendAsync(new GetUserByIdQuery(new UserId(id)));
                             return res.ToGetResult(context);
                         })
                 .Produces<UserResponse>(StatusCodes.Status200OK)
                 .WithName("Users_GetById")
                 .WithSummary("Permet de récupérer un utilisateur à partir de son identifiant unique");

        group.MapPatch("{id:int}",
                    async (int id, [FromBody] UpdateUserRequest data, IAppMessenger messenger,
                            HttpContext context) =>
                        {
                            var res = await messenger.SendAsync(new UpdateUserCommand(new UserId(id), data));
                            // User updates reply through ToPatchResult, while the update routes of
                            // applications, permissions and roles use ToPutResult.
                            return res.ToPatchResult(context);
                        })
                .Produces<UserResponse>(StatusCodes.Status200OK)
                .WithName("Users_Update")
                .WithSummary("Permet de modifier un utilisateur");

        group.MapDelete("{id:int}",
                        async (int id, IAppMessenger messenger,
                                HttpContext context) =>
                            {
                                // Delete carries only the wrapped UserId and is declared as 204.
                                var res = await messenger.SendAsync(new DeleteUserCommand(new UserId(id)));
                                return res.ToDeleteResult(context);
                            })
                    .Produces(StatusCodes.Status204NoContent)
                    .WithName("Users_Delete")
                    .WithSummary("Permet de supprimer un utilisateur");

        // Enable, disable and change-password sit under {id:int} with a literal suffix. That keeps
        // them apart from the plain PATCH {id:int} update route.
        group.MapPatch("{id:int}/enable",
                            async (int id, IAppMessenger messenger,
                                    HttpContext context) =>
                                {
                                    // This call passes no IsEnabled argument, leaving that value
                                    // to EnableUserCommand itself.
                                    var res = await messenger.SendAsync(new EnableUserCommand(new UserId(id)));
                                    return res.ToPatchResult(context);
                                })
                        .Produces<UserResponse>(StatusCodes.Status200OK)
                        .WithName("Users_Enable")
                        .WithSummary("Permet d'activer un utilisateur");

        group.MapPatch("{id:int}/disable",
                    async (int id, IAppMessenger messenger,
                            HttpContext context) =>
                        {
                            // Disabling reuses EnableUserCommand with IsEnabled set to false.
                            // Enabling and disabling therefore share one command type and differ
                            // only in that flag.
                            var res = await messenger.SendAsync(new EnableUserCommand(new UserId(id), IsEnabled:false));
                            return res.ToPatchResult(context);
                        })
                .Produces<UserResponse>(StatusCodes.Status200OK)
                .WithName("Users_Disable")
                .WithSummary("Permet de désactiver un utilisateur");

        // This route has no Produces call, so no response type is declared for it in OpenAPI
        // output.
        group.MapPatch("{id:int}/change-password",
                    async (int id, [FromBody] ChangePasswordRequest data, IAppMessenger messenger,
                            HttpContext context) =>
                        {
                            // The path id and the ChangePasswordRequest body are combined into one
                            // command. Like the other user actions, the outcome is shaped by
                            // ToPatchResult.
                            var res = await messenger.SendAsync(new ChangeUserPasswordCommand(new UserId(id), data));
                            return res.ToPatchResult(context);
                        })
                .WithName("Users_ChangePassword")
                .WithSummary("Permet de changer le mot de passe d'un utilisateur");

    }
}
