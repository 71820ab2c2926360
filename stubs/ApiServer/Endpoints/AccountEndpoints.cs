// Stand-in back end: the account area: the status banner, the sidebar's property alerts, and the account's
// registration, confirmation, password and set-up routes.
using System;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;

namespace ApiServer.Endpoints;

public static class AccountEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/properties/suggestions/count", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user == null ? 0 : store.SuggestedProperties.Count(p => SameEmail(p.Email, user.Email)));
            }
        });
    }

    private static bool SameEmail(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
