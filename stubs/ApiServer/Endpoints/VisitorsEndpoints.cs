// Stand-in back end: who is on a company's properties now. Visitors come from kiosk and phone check-ins, which
// are another area's records; this part of the store holds none, so the list is empty until that area adds its
// visit records here. The take query comes empty when the client sets no limit.
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class VisitorsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/companies/{companyId:long}/visitors", (HttpContext context, long companyId, string take) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
                {
                    return Api.Fail<List<PropertyVisitorDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(new List<PropertyVisitorDto>());
            }
        });
    }
}
