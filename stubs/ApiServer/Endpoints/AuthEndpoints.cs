// Stand-in back end: log in with a password or an emailed link, log out, and the logged-in user's claims.
// The stand-in sends no email: the link it would send is written to its log.
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos;
using Portable.Dtos.Logon;

namespace ApiServer.Endpoints;

public static class AuthEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/Account/UserClaims", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user == null ? null : Claims(user));
            }
        });

        app.MapPost("api/auth/login/password", async (HttpContext context) =>
        {
            var dto = await Api.Body<LoginRequestDto>(context.Request);
            UserRecord user;
            lock (store.Lock)
            {
                user = store.FindUser(dto?.Email);
                if (user == null || !store.CheckPassword(user, dto.Password))
                {
                    return Api.Json(new Response<LoginResponseDto>(new LoginResponseDto())
                        { ErrorCodes = { ErrorCode.InvalidLoginAttempt } }, StatusCodes.Status200OK);
                }
            }
            await SignIn(context, user, dto.RememberMe);
            return Api.Ok(new LoginResponseDto { LoginSucceeded = true });
        });

        app.MapGet("api/auth/login/link", (HttpContext context, string email, ILogger<Store> log) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(email);
                if (user == null)
                {
                    return Api.BadRequest<bool>(ErrorCode.InvalidEmailAddress);
                }
                user.EmailedToken = NewToken();
                var link = $"{context.Request.Scheme}://{context.Request.Host}/login/link?email={Uri.EscapeDataString(user.Email)}&token={user.EmailedToken}";
                log.LogInformation("Login link for {Email}: {Link}", user.Email, link);
                return Api.Ok(true);
            }
        });

        app.MapPost("api/auth/login/link", async (HttpContext context) =>
        {
            var dto = await Api.Body<LinkLoginDto>(context.Request);
            UserRecord user;
            lock (store.Lock)
            {
                user = store.FindUser(HttpUtility.UrlDecode(dto?.Email ?? ""));
                if (user?.EmailedToken == null || user.EmailedToken != dto.Token)
                {
                    return Api.BadRequest<bool>(ErrorCode.NoAccessCodeFound);
                }
                user.EmailedToken = null;
            }
            await SignIn(context, user, false);
            return Api.Ok(true);
        });

        app.MapPost("api/auth/logout", async (HttpContext context) =>
        {
            await context.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
            return Api.Ok(true);
        });
    }

    public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    public static Task SignIn(HttpContext context, UserRecord user, bool persistent)
    {
        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()) },
            CookieAuthenticationDefaults.AuthenticationScheme);
        return context.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme, new ClaimsPrincipal(identity),
            new AuthenticationProperties { IsPersistent = persistent });
    }

    private static List<SimplifiedClaim> Claims(UserRecord user)
    {
        var claims = new List<SimplifiedClaim>
        {
            new() { Type = ClaimTypes.NameIdentifier, Value = user.Id.ToString() },
            new() { Type = ClaimTypes.Name, Value = user.Email },
            new() { Type = ClaimTypes.Email, Value = user.Email },
        };
        claims.AddRange(Store.Roles(user).ConvertAll(role => new SimplifiedClaim { Type = ClaimTypes.Role, Value = role.ToString() }));
        return claims;
    }
}
