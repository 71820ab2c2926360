// Stand-in back end: helpers that read request bodies and write answers in the Response<T> wrapper that the
// client's HttpService parses, with Newtonsoft.Json (the GeoJSON stand-in's converters need it).
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Portable.Dtos;

namespace ApiServer;

public static class Api
{
    public static IResult Ok<T>(T content) => Json(new Response<T>(content), StatusCodes.Status200OK);

    public static IResult Fail<T>(int status, params ErrorCode[] codes)
    {
        var response = new Response<T>();
        response.ErrorCodes.AddRange(codes);
        return Json(response, status);
    }

    public static IResult BadRequest<T>(params ErrorCode[] codes) => Fail<T>(StatusCodes.Status400BadRequest, codes);

    public static IResult NotFound<T>() => Fail<T>(StatusCodes.Status404NotFound, ErrorCode.NotFound);

    public static IResult Forbidden() => Results.StatusCode(StatusCodes.Status403Forbidden);

    public static IResult Json(object value, int status) =>
        Results.Content(JsonConvert.SerializeObject(value), "application/json", null, status);

    public static async Task<T> Body<T>(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text);
    }

    /// <summary>The logged-in user's id from the login cookie, or null when signed out.</summary>
    public static long? UserId(this HttpContext context) =>
        long.TryParse(context.User.FindFirstValue(ClaimTypes.NameIdentifier), out var id) ? id : null;
}
