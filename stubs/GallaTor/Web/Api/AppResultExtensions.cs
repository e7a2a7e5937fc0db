// Remplacement écrit à partir des appelants : traduction des résultats en réponses HTTP.
using System.IdentityModel.Tokens.Jwt;
using GallaTor.Domain.Errors;
using GallaTor.Domain.Primitives;
using Microsoft.AspNetCore.Http;

namespace GallaTor.Web.Api;

/// <summary>
/// Traduction des <see cref="AppResult"/> en réponses HTTP ; un échec devient un ProblemDetails.
/// </summary>
public static class AppResultExtensions
{
    public static IResult ToGetResult<T>(this AppResult<T> result, HttpContext context) =>
        result.IsSuccess ? Results.Ok(result.Value) : result.ToProblem();

    public static IResult ToPostResult<T>(this AppResult<T> result, HttpContext context) => result.ToGetResult(context);

    public static IResult ToPutResult<T>(this AppResult<T> result, HttpContext context) => result.ToGetResult(context);

    public static IResult ToPatchResult<T>(this AppResult<T> result, HttpContext context) => result.ToGetResult(context);

    public static IResult ToPatchResult(this AppResult result, HttpContext context) => result.ToDeleteResult(context);

    public static IResult ToDeleteResult(this AppResult result, HttpContext context) =>
        result.IsSuccess ? Results.NoContent() : result.ToProblem();

    public static IResult ToCreatedAtRoute<T>(this AppResult<T> result, HttpContext context, string routeName, Func<object> routeValues) =>
        result.IsSuccess ? Results.CreatedAtRoute(routeName, routeValues(), result.Value) : result.ToProblem();

    public static IResult ToGetFileResult(this AppFileResult result, HttpContext context) =>
        result.IsSuccess
            ? Results.File(Path.GetFullPath(result.FilePath), result.ContentType, result.FileName, new DateTimeOffset(result.LastModified))
            : result.ToProblem();

    public static IResult ToJwtTokenResult(this AppResult<JwtSecurityToken> result, HttpContext context) =>
        result.IsSuccess ? Results.Text(new JwtSecurityTokenHandler().WriteToken(result.Value), "text/plain") : result.ToProblem();

    private static IResult ToProblem(this AppResult result) =>
        Results.Problem(
            statusCode: result.Error!.Type switch
            {
                ErrorType.NotFound => StatusCodes.Status404NotFound,
                ErrorType.Conflict => StatusCodes.Status409Conflict,
                ErrorType.Validation => StatusCodes.Status400BadRequest,
                ErrorType.Unauthorized => StatusCodes.Status401Unauthorized,
                ErrorType.Forbidden => StatusCodes.Status403Forbidden,
                _ => StatusCodes.Status500InternalServerError
            },
            title: result.Error.Code,
            detail: result.Error.Message);
}
