// Stand-in back end: incidents of a company and its properties: report, list, open, edit, status, manager, archive.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Incidents;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;

namespace ApiServer.Endpoints;

public static class IncidentEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/" + ApiRoutes.Companies.GetCompanyIncidents(0).Replace("/0/", "/{companyId:long}/"), (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<List<IncidentListDto>>(store, context, companyId, _ => Api.Ok(List(store, i => i.CompanyId == companyId && !i.Incident.IsArchived))));

        app.MapGet("api/" + ApiRoutes.Companies.GetCompanyIncidentsArchive(0).Replace("/0/", "/{companyId:long}/"), (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<List<IncidentListDto>>(store, context, companyId, _ => Api.Ok(List(store, i => i.CompanyId == companyId && i.Incident.IsArchived))));

        app.MapGet("api/properties/{propertyId:long}/incidents", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<List<IncidentListDto>>(store, context, propertyId, (_, _) => Api.Ok(List(store, i => i.PropertyId == propertyId && !i.Incident.IsArchived))));

        app.MapGet("api/properties/{propertyId:long}/incidents/archive", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<List<IncidentListDto>>(store, context, propertyId, (_, _) => Api.Ok(List(store, i => i.PropertyId == propertyId && i.Incident.IsArchived))));

        app.MapPost("api/incidents", async (HttpContext context) =>
        {
            var dto = await Api.Body<CreateIncidentDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<IncidentDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var property = store.FindProperty(dto?.PropertyId);
                var companyId = dto?.ForCompanyId ?? property?.OwningCompanyId ?? user.ActiveCompanyId;
                if (dto == null || companyId == null || !store.IsMember(user.Id, companyId.Value) || (dto.PropertyId != null && !store.CanManageProperty(user.Id, property)))
                {
                    return Api.Fail<IncidentDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto.Title))
                {
                    return Api.BadRequest<IncidentDto>(ErrorCode.PleaseSelectAnOption);
                }
                var incident = Copy<IncidentDto>(dto, nameof(dto.Images), nameof(dto.Files));
                incident.Id = store.NextId();
                incident.CompanyId = companyId;
                incident.PropertyName = property?.Name;
                incident.TimeZone = property?.TimeZone;
                incident.ReportedUtc = DateTime.UtcNow;
                incident.Reporter = new BasicUserProfileDto { UserId = user.Id, FirstName = user.FirstName, LastName = user.LastName };
                store.Incidents.Add(new IncidentRecord { Id = incident.Id, PropertyId = property?.Id, CompanyId = companyId.Value, Incident = incident });
                return Api.Ok(incident);
            }
        });

        app.MapGet("api/incidents/{incidentId:long}", (HttpContext context, long incidentId) => WithIncident<IncidentDto>(store, context, incidentId, record =>
        {
            record.IsNew = false;
            return Api.Ok(record.Incident);
        }));

        app.MapGet("api/incidents/{incidentId:long}/audits", (HttpContext context, long incidentId, int skip, int take) =>
            WithIncident<IncidentAuditListDto>(store, context, incidentId, _ => Api.Ok(new IncidentAuditListDto())));

        app.MapPost("api/incidents/{incidentId:long}", async (HttpContext context, long incidentId) =>
        {
            var dto = await Api.Body<UpdateIncidentDto>(context.Request);
            return WithIncident<IncidentDto>(store, context, incidentId, record =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Title))
                {
                    return Api.BadRequest<IncidentDto>(ErrorCode.PleaseSelectAnOption);
                }
                var updated = Copy<IncidentDto>(dto, "Images", "Files");
                foreach (var kept in new[] { "Id", "CompanyId", "PropertyName", "TimeZone", "ReportedUtc", "ReviewedUtc", "Reporter", "Images", "Files" })
                {
                    var property = typeof(IncidentDto).GetProperty(kept);
                    property.SetValue(updated, property.GetValue(record.Incident));
                }
                if (updated.PropertyId != record.PropertyId)
                {
                    var property = store.FindProperty(updated.PropertyId);
                    record.PropertyId = property?.Id;
                    updated.PropertyName = property?.Name;
                    updated.TimeZone = property?.TimeZone;
                }
                record.Incident = updated;
                return Api.Ok(updated);
            });
        });

        app.MapPost("api/incidents/{incidentId:long}/status", async (HttpContext context, long incidentId) =>
        {
            var status = await Api.Body<IncidentStatus>(context.Request);
            return WithIncident<bool>(store, context, incidentId, record =>
            {
                record.Incident.Status = status;
                record.Incident.ReviewedUtc ??= DateTime.UtcNow;
                return Api.Ok(true);
            });
        });

        app.MapPost("api/incidents/manager-candidates", async (HttpContext context) =>
        {
            var propertyId = await Api.Body<long?>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var companyId = store.FindProperty(propertyId)?.OwningCompanyId ?? user?.ActiveCompanyId;
                return user == null || companyId == null ? Api.Fail<List<IncidentManagerDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden) : Api.Ok(Managers(store, companyId.Value));
            }
        });

        app.MapPost("api/incidents/{incidentId:long}/manager-candidates", (HttpContext context, long incidentId) =>
            WithIncident<List<IncidentManagerDto>>(store, context, incidentId, record => Api.Ok(Managers(store, record.CompanyId))));

        app.MapPost("api/incidents/{incidentId:long}/manager", async (HttpContext context, long incidentId) =>
        {
            var userId = await Api.Body<long?>(context.Request);
            return WithIncident<bool>(store, context, incidentId, record =>
            {
                var manager = Managers(store, record.CompanyId).FirstOrDefault(m => m.UserId == userId);
                if (manager == null)
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                record.Incident.Manager = manager;
                return Api.Ok(true);
            });
        });

        app.MapPost("api/incidents/{incidentId:long}/archive", (HttpContext context, long incidentId) => WithIncident<bool>(store, context, incidentId, record =>
        {
            record.Incident.IsArchived = true;
            return Api.Ok(true);
        }));

        app.MapPost("api/incidents/{incidentId:long}/unarchive", (HttpContext context, long incidentId) => WithIncident<bool>(store, context, incidentId, record =>
        {
            record.Incident.IsArchived = false;
            return Api.Ok(true);
        }));
    }

    private static IResult WithIncident<T>(Store store, HttpContext context, long incidentId, Func<IncidentRecord, IResult> handler) =>
        PropertyEndpoints.WithCompany<T>(store, context, store.Incidents.FirstOrDefault(i => i.Id == incidentId)?.CompanyId ?? 0, _ =>
            handler(store.Incidents.First(i => i.Id == incidentId)));

    /// <summary>A copy of the sent object in the answer's type, leaving out the named members whose types differ.</summary>
    private static T Copy<T>(object source, params string[] leaveOut)
    {
        var json = Newtonsoft.Json.Linq.JObject.FromObject(source, JsonSerializer.Create(new JsonSerializerSettings()));
        foreach (var name in leaveOut)
        {
            json.Remove(name);
        }
        return json.ToObject<T>();
    }

    private static List<IncidentManagerDto> Managers(Store store, long companyId) =>
        store.Memberships.Where(m => m.CompanyId == companyId && m.Status == CompanyMembershipStatus.Active)
            .Select(m => store.FindUser(m.UserId)).Where(u => u != null)
            .Select(u => new IncidentManagerDto
            {
                UserId = u.Id, FirstName = u.FirstName, LastName = u.LastName, FullName = $"{u.FirstName} {u.LastName}",
                ActiveCompanyName = store.FindCompany(companyId)?.Name, IsCompanyAdmin = store.IsCompanyAdmin(u.Id, companyId)
            }).ToList();

    private static List<IncidentListDto> List(Store store, Func<IncidentRecord, bool> filter) =>
        store.Incidents.Where(filter).OrderByDescending(i => i.Incident.ReportedUtc).Select(i => new IncidentListDto
        {
            Id = i.Id,
            CompanyId = i.CompanyId,
            PropertyId = i.PropertyId,
            PropertyName = i.Incident.PropertyName,
            PropertyTimezone = i.Incident.TimeZone,
            IsCompanyIncident = i.PropertyId == null,
            // Billing answers stay unpaid.
            IsPaid = false,
            Title = i.Incident.Title,
            IncidentTypes = i.Incident.IncidentTypes,
            OtherIncidentType = i.Incident.OtherIncidentType,
            InjuryTypes = i.Incident.InjuryTypes,
            OtherInjuryType = i.Incident.OtherInjuryType,
            EquipmentOrAssetType = i.Incident.EquipmentOrAssetType,
            VehicleType = i.Incident.VehicleType,
            DateReportedUtc = i.Incident.ReportedUtc,
            DateReviewedUtc = i.Incident.ReviewedUtc,
            Reporter = i.Incident.Reporter,
            Manager = i.Incident.Manager == null ? null : new BasicUserProfileDto { UserId = i.Incident.Manager.UserId, FirstName = i.Incident.Manager.FirstName, LastName = i.Incident.Manager.LastName },
            Status = i.Incident.Status,
        }).ToList();
}
