// Stand-in for the sign-in providers (Google, Microsoft, Apple), outside services that are not rebuilt here. The SSO
// buttons' links open a small local page naming the provider, where the person gives the email the provider would
// vouch for (with a name, for a new account) or cancels. It returns to the page that asked with the
// #WebAuthenticatorResponse=… fragment that the client's SsoResponseParserService reads, carrying the error each page
// looks for. Signing in sets the login cookie of the password login; for a new account the answer's ProtectedData
// vouches for the email, so registering with it needs no password.
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Portable.Dtos.Authentication;

namespace ApiServer.Endpoints;

public static class SsoEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/sso/{provider}/login", (SsoProvider provider) => Page(provider, askName: false));
        app.MapGet("api/sso/{provider}/register", (SsoProvider provider) => Page(provider, askName: true));
        app.MapGet("api/sso/{provider}/pre-users/{preUserId:long}/{authCode}", (SsoProvider provider) => Page(provider, askName: false));

        // Log in: as the registered user of the email, or a failure.
        app.MapPost("api/sso/{provider}/login", async (HttpContext context, SsoReturn @return) =>
        {
            var form = await context.Request.ReadFormAsync();
            UserRecord user;
            lock (store.Lock)
            {
                user = store.FindUser(form["email"].ToString()) is { PasswordHash: not null } registered ? registered : null;
            }
            if (form.ContainsKey("cancel"))
            {
                return Return(ReturnPage(@return), new WebAuthenticatorResponse { Error = nameof(SsoError.ExecutionCanceled) });
            }
            if (user == null)
            {
                return Return(ReturnPage(@return), new WebAuthenticatorResponse { Error = nameof(ErrorCode.SsoLoginFailed) });
            }
            await AuthEndpoints.SignIn(context, user, false);
            return Return(ReturnPage(@return), new WebAuthenticatorResponse { Success = true, Email = user.Email, FirstName = user.FirstName, LastName = user.LastName });
        });

        // Register and get access: the email and name to go on with, unless an account has the email.
        app.MapPost("api/sso/{provider}/register", async (HttpContext context, SsoReturn @return) =>
            Return(ReturnPage(@return), await NewAccount(context, store,
                @return == SsoReturn.GetAccess ? SsoError.EmailAlreadyExists : SsoError.Register_AccountExists, SsoError.ExecutionCanceled)));

        // An invited pre-user's own registration page.
        app.MapPost("api/sso/{provider}/pre-users/{preUserId:long}/{authCode}", async (HttpContext context, long preUserId, string authCode) =>
            Return($"/register/{preUserId}?auth={Uri.EscapeDataString(authCode)}",
                await NewAccount(context, store, SsoError.AccountAlreadyInUse, SsoError.UserCancel)));
    }

    /// <summary>The email the provider vouched for in an answer's ProtectedData, or null.</summary>
    public static string VouchedEmail(HttpContext context, string protectedData)
    {
        try
        {
            return protectedData == null ? null : Protector(context).Unprotect(protectedData);
        }
        catch (CryptographicException)
        {
            return null;
        }
    }

    private static IDataProtector Protector(HttpContext context) =>
        context.RequestServices.GetRequiredService<IDataProtectionProvider>().CreateProtector("sso");

    private static async Task<WebAuthenticatorResponse> NewAccount(HttpContext context, Store store, SsoError taken, SsoError cancelled)
    {
        var form = await context.Request.ReadFormAsync();
        var email = form["email"].ToString().Trim();
        bool isTaken;
        lock (store.Lock)
        {
            isTaken = store.FindUser(email)?.PasswordHash != null;
        }
        return form.ContainsKey("cancel") ? new WebAuthenticatorResponse { Error = cancelled.ToString() }
            : isTaken ? new WebAuthenticatorResponse { Error = taken.ToString() }
            : new WebAuthenticatorResponse
            {
                Success = true, Email = email, FirstName = form["firstName"].ToString().Trim(), LastName = form["lastName"].ToString().Trim(),
                ProtectedData = Protector(context).Protect(email)
            };
    }

    private static string ReturnPage(SsoReturn @return) => @return switch
    {
        SsoReturn.Register => "/register",
        SsoReturn.GetAccess => "/get-access",
        _ => "/login",
    };

    private static IResult Return(string page, WebAuthenticatorResponse response) =>
        Results.Redirect($"{page}#WebAuthenticatorResponse={Uri.EscapeDataString(JsonConvert.SerializeObject(response))}");

    private static IResult Page(SsoProvider provider, bool askName) => Results.Content(
        "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in with " + provider + "</title></head>" +
        "<body style=\"font-family: sans-serif; max-width: 24rem; margin: 3rem auto;\"><h1>Sign in with " + provider + "</h1>" +
        "<p>Stand-in for " + provider + ": give the email " + provider + " would vouch for.</p><form method=\"post\">" +
        "<p><label>Email <input name=\"email\" type=\"email\" required autofocus></label></p>" +
        (askName ? "<p><label>First name <input name=\"firstName\" required></label></p><p><label>Last name <input name=\"lastName\" required></label></p>" : "") +
        "<p><button type=\"submit\">Continue</button> <button type=\"submit\" name=\"cancel\" value=\"1\" formnovalidate>Cancel</button></p>" +
        "</form></body></html>", "text/html");
}
