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
        app.MapGet("api/system-status", () =>
        {
            lock (store.Lock)
            {
                var banner = store.StatusBanner;
                return Api.Ok(banner != null && banner.ExpiryTimeUtc > DateTime.UtcNow ? banner : new StatusBannerMessageDto());
            }
        });

        app.MapPost("api/system-status", async (HttpContext context) =>
        {
            var dto = await Api.Body<StatusBannerMessageDto>(context.Request);
            lock (store.Lock)
            {
                if (store.FindUser(context.UserId())?.IsSystemAdmin != true)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                store.StatusBanner = dto;
                return Api.Ok(true);
            }
        });

        app.MapGet("api/" + ApiRoutes.ClaimableProperties.AnyClaimableProperties(), (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return Api.Ok(user != null && store.ClaimableProperties.Any(p => !p.IsClaimed && SameEmail(p.UserEmail, user.Email)));
            }
        });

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
