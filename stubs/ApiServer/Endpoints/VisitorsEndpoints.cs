// Stand-in back end: who is on a company's properties now (Who's here, the dashboard's live visitors and their
// counts), read from the visit records that the kiosk and the check-in link make
// (Store.Kiosk.cs). A visit not yet checked out is a visitor on the property; the stand-in records no arrivals
// (a phone's geofence), so every visitor is checked in and a check-in reminder never applies.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos.Documents;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class VisitorsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        // The take query comes empty when the client sets no limit.
        app.MapGet("api/companies/{companyId:long}/visitors", (HttpContext context, long companyId, string take) =>
            PropertyEndpoints.WithCompany<List<PropertyVisitorDto>>(store, context, companyId, _ =>
            {
                var visitors = store.CompanyProperties(companyId)
                    .SelectMany(p => store.OpenVisits(p.Id).Select(v => Visitor(store, p, v)))
                    .OrderByDescending(v => v.EventOccurredUtc);
                return Api.Ok((int.TryParse(take, out var count) ? visitors.Take(count) : visitors).ToList());
            }));

        app.MapGet("api/companies/{companyId:long}/visitors/count", (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<List<LiveVisitorCountDto>>(store, context, companyId, _ =>
                Api.Ok(store.CompanyProperties(companyId).Select(p => new LiveVisitorCountDto
                {
                    PropertyId = p.Id, CheckInCount = store.OpenVisits(p.Id).Count(), ArrivalCount = 0
                }).ToList())));

        app.MapGet("api/properties/{propertyId:long}/visitors/{userId:long}/check-in-reminder", (HttpContext context, long propertyId, long userId) =>
            PropertyEndpoints.WithProperty<SendCheckInReminderResultDto>(store, context, propertyId, (_, _) =>
                Api.Ok(new SendCheckInReminderResultDto { ReminderNotApplicable = true })));
    }

    private static PropertyVisitorDto Visitor(Store store, PropertyRecord property, VisitRecord visit)
    {
        var user = store.FindUser(visit.UserId);
        var membershipIds = store.ActiveMemberships(visit.UserId).Select(m => m.Id).ToHashSet();
        return new PropertyVisitorDto
        {
            PropertyId = property.Id,
            UserId = visit.UserId,
            FullName = Store.FullName(user),
            Email = user?.Email,
            PhoneNumber = user?.PhoneNumber ?? visit.CheckIn?.PhoneNumber,
            PropertyName = property.Name,
            CompanyName = store.FindCompany(user?.ActiveCompanyId)?.Name,
            JobName = visit.CheckIn?.SelectedJob?.Name,
            TeamNames = store.Teams.Where(t => t.Members.Any(m => membershipIds.Contains(m.CompanyMembershipId))).Select(t => t.Name).ToList(),
            // A visitor from the company that owns the property (or manages it) is one of its own people.
            VisitorType = store.ActiveMemberships(visit.UserId).Any(m => m.CompanyId == property.OwningCompanyId || property.ManagingCompanyIds.Contains(m.CompanyId))
                ? VisitorType.Internal : VisitorType.External,
            ArrivalEventStatus = ArrivalEventStatus.CheckedIn,
            EventOccurredUtc = visit.CheckInUtc,
            IsInducted = store.VisitorInductions.ContainsKey((property.Id, visit.UserId))
        };
    }

}
