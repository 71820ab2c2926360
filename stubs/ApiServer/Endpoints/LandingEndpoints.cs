// Stand-in back end: the landing pages' api: who sent an app invite, unsubscribing from an email by its
// link, and short links.
using System;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;

namespace ApiServer.Endpoints;

public static class LandingEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/User/AppInviteDetails", (string referrerId, string companyId) =>
        {
            lock (store.Lock)
            {
                // The invite names the company it came from, when the link carries one.
                var company = long.TryParse(companyId, out var id) ? store.FindCompany(id) : null;
                return Api.Ok(new AppInviteDetailsDto { CompanyName = company?.Name });
            }
        });

        app.MapPost("api/update-email-subscription", async (HttpContext context) =>
        {
            var dto = await Api.Body<UpdateEmailSubscriptionDto>(context.Request);
            lock (store.Lock)
            {
                var key = (dto?.UserId ?? 0, dto?.SubscriptionType ?? default);
                if (dto == null || !Enum.IsDefined(dto.SubscriptionType) || string.IsNullOrEmpty(dto.AuthCode)
                    || !store.EmailSubscriptionCodes.TryGetValue(key, out var code) || code != dto.AuthCode)
                {
                    return Api.BadRequest<bool>(ErrorCode.NoAccessCodeFound);
                }
                if (dto.OptOut)
                {
                    store.EmailOptOuts.Add(key);
                }
                else
                {
                    store.EmailOptOuts.Remove(key);
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/s/{code}", (string code) =>
        {
            lock (store.Lock)
            {
                return store.ShortUrls.TryGetValue(code, out var url) ? Api.Ok(url) : Api.NotFound<string>();
            }
        });
    }
}
