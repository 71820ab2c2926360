// Stand-in back end: a biosecurity (OSI) company's own pages: the properties it monitors (made to by system maintenance)
// and the properties it suggests to their contacts (uploaded on the invite page), the invites it emails to those contacts,
// and the opt-in page content and emails the sharing companies see. Emails are not sent: their links are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class OsiEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/osicompanies/{companyId:long}/properties", (HttpContext context, long companyId) =>
            Osi(store, context, companyId, false, () => Api.Ok(Properties(store, companyId))));

        app.MapGet("api/osicompanies/{companyId:long}/InviteRecipients", (HttpContext context, long companyId) =>
            Osi(store, context, companyId, false, () => Api.Ok(store.OsiInvites.Where(i => i.OsiCompanyId == companyId)
                .Select(i => new InviteRecipientDto { EmailAddress = i.Email, LatestInviteSendTimeUtc = i.SentUtc }).ToList())));

        app.MapPost("api/osicompanies/{companyId:long}/properties/delete", async (HttpContext context, long companyId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            return Osi(store, context, companyId, true, () =>
            {
                var monitored = store.OsiMonitoredPropertyIds.GetValueOrDefault(companyId);
                return Api.Ok(monitored != null && ids.Count(monitored.Remove) > 0);
            });
        });

        app.MapPost("api/osi-companies/{companyId:long}/invite", async (HttpContext context, long companyId, ILogger<Store> log) =>
        {
            var dto = await Api.Body<ContactEmailList>(context.Request);
            return Osi(store, context, companyId, true, () =>
            {
                var emails = (dto?.ContactEmails ?? new List<string>()).Where(e => !string.IsNullOrWhiteSpace(e)).Select(e => e.Trim()).Distinct().ToList();
                if (emails.Count == 0)
                {
                    return Api.BadRequest<bool>(ErrorCode.InvalidEmailAddress);
                }
                var slug = store.OsiDetails.GetValueOrDefault(companyId)?.InviteEmailSlug;
                foreach (var email in emails)
                {
                    store.OsiInvites.Add(new OsiInviteRecord { OsiCompanyId = companyId, Email = email, SentUtc = DateTime.UtcNow });
                    log.LogInformation("Biosecurity invite ({Slug}) from {Company} to {Email}: {Link}", slug, store.FindCompany(companyId).Name, email,
                        $"{context.Request.Scheme}://{context.Request.Host}/register");
                }
                return Api.Ok(true);
            });
        });

        app.MapGet("api/osicompanies/{companyId:long}/properties/search", (HttpContext context, long companyId, string searchText, int maxItems) =>
            Osi(store, context, companyId, false, () =>
            {
                var text = searchText?.Trim() ?? "";
                var properties = Traceable(store, companyId).ToList();
                // Industry ids that movements name but no property here carries are found by the id alone.
                store.ImportUploadedMovements(companyId);
                var industryIds = store.Movements.Where(m => m.MonitoringCompanyId == companyId && m.DeletedUtc == null)
                    .SelectMany(m => new[] { m.Movement.SourcePropertyIndustryId, m.Movement.DestinationPropertyIndustryId })
                    .Where(id => !string.IsNullOrWhiteSpace(id) && Contains(id, text) && properties.All(p => p.IndustryId != id)).Distinct().OrderBy(id => id);
                return Api.Ok(properties
                    .Where(p => Contains(p.Name, text) || Contains(p.Address, text) || Contains(p.IndustryId, text))
                    .OrderBy(p => p.Name)
                    .Select(p => new MonitoredPropertyDto
                    {
                        PropertyDetails = new PropertyTextDto { Id = p.Id, Name = p.Name, Address = p.Address, TimeZone = p.TimeZone, IsPublic = p.IsPublic },
                        IndustryIdValue = p.IndustryId
                    })
                    .Concat(industryIds.Select(id => new MonitoredPropertyDto { IndustryIdValue = id }))
                    .Take(maxItems > 0 ? maxItems : int.MaxValue).ToList());
            }));

        app.MapGet("api/osicompanies/{companyId:long}/properties/boundaries", (HttpContext context, long companyId) =>
            // Only properties with a boundary: the tracing map draws each one it is given.
            Osi(store, context, companyId, false, () => Api.Ok(Traceable(store, companyId).Where(p => !string.IsNullOrWhiteSpace(p.Boundary)).Select(p => new MonitoredPropertyFullLocationDto
            {
                Id = new MovementPropertyIdDto { BrirobexId = p.Id, IndustryId = p.IndustryId },
                Location = new PropertyLocationDto
                {
                    GeoFence = JsonConvert.DeserializeObject<GeoJSON.Net.Feature.FeatureCollection>(p.Boundary),
                    GeoFenceCentre = Store.BoundaryCentre(p.Boundary)
                }
            }).ToList())));

        app.MapPost("api/osi-companies/{companyId:long}/invites/csv", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<InvitesReportFilterDto>(context.Request);
            return Osi(store, context, companyId, false, () =>
            {
                var text = dto?.SearchText?.Trim() ?? "";
                var csv = new StringBuilder("Email,Phone,Property,Address,Industry id,Recording enabled,Last invited (UTC)\n");
                foreach (var p in Properties(store, companyId).Where(p => Contains(p.ContactEmail, text) || Contains(p.ContactPhoneNumber, text) ||
                             Contains(p.Name, text) || Contains(p.Address, text) || Contains(p.IndustryId, text)))
                {
                    var sent = store.OsiInvites.Where(i => i.OsiCompanyId == companyId && string.Equals(i.Email, p.ContactEmail, StringComparison.OrdinalIgnoreCase))
                        .Select(i => (DateTime?)i.SentUtc).Max();
                    csv.AppendLine(string.Join(",", new[] { p.ContactEmail, p.ContactPhoneNumber, p.Name, p.Address, p.IndustryId,
                        p.IsRecordingEnabled ? "Yes" : "No", sent?.ToString("yyyy-MM-dd HH:mm") }.Select(Cell)));
                }
                return Api.Ok(new FileDto { FileName = $"Invites {DateTime.UtcNow:yyyy-MM-dd}.csv", Bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(csv.ToString())) });
            });
        });

        app.MapPost("api/osi-companies/{companyId:long}/properties", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<SuggestedMonitoredPropertyList>(context.Request);
            return Osi(store, context, companyId, true, () =>
            {
                var rows = dto?.Properties ?? new List<SuggestedMonitoredPropertyDto>();
                if (rows.Count == 0 || rows.Any(r => string.IsNullOrWhiteSpace(r.Email) && string.IsNullOrWhiteSpace(r.Phone)))
                {
                    return Api.BadRequest<SuggestedMonitoredPropertyBulkUploadResultDto>(ErrorCode.InvalidEmailAddress);
                }
                store.SuggestedProperties.AddRange(rows.Select(r => new SuggestedPropertyDto
                {
                    Id = store.NextId(), SuggestingCompanyId = companyId, PropertyName = r.PropertyName?.Trim(), PropertyAddress = r.Address?.Trim(),
                    Email = r.Email?.Trim(), Phone = r.Phone?.Trim(), IndustryId = r.IndustryId?.Trim(), Latitude = r.Latitude, Longitude = r.Longitude,
                    Reasons = new List<SuggestedPropertyReasonDto>()
                }));
                return Api.Ok(new SuggestedMonitoredPropertyBulkUploadResultDto());
            });
        });

        app.MapPost("api/properties/suggestions/delete", async (HttpContext context) =>
        {
            var dto = await Api.Body<DeleteSuggestedPropertyDto>(context.Request);
            return Osi(store, context, dto?.CompanyId ?? 0, true, () =>
                Api.Ok(store.SuggestedProperties.RemoveAll(p => p.Id == dto.SuggestedPropertyId && p.SuggestingCompanyId == dto.CompanyId) > 0));
        });

        app.MapPost("api/properties/suggestions/update", async (HttpContext context) =>
        {
            var dto = await Api.Body<SuggestedPropertyDto>(context.Request);
            return Osi(store, context, dto?.SuggestingCompanyId ?? 0, true, () =>
            {
                var index = store.SuggestedProperties.FindIndex(p => p.Id == dto.Id && p.SuggestingCompanyId == dto.SuggestingCompanyId);
                if (index < 0)
                {
                    return Api.NotFound<bool>();
                }
                if (string.IsNullOrWhiteSpace(dto.Email) && string.IsNullOrWhiteSpace(dto.Phone))
                {
                    return Api.BadRequest<bool>(ErrorCode.InvalidEmailAddress);
                }
                dto.Reasons ??= store.SuggestedProperties[index].Reasons;
                store.SuggestedProperties[index] = dto;
                return Api.Ok(true);
            });
        });

        app.MapGet("api/monitor/BiosecurityOptPageHtml/{monitoringCompanyId:long}", (long monitoringCompanyId) =>
        {
            lock (store.Lock)
            {
                return store.FindCompany(monitoringCompanyId)?.IsOsiCompany != true
                    ? Api.NotFound<BiosecurityOptPageHtmlDto>()
                    : Api.Ok(store.OsiDetails.GetValueOrDefault(monitoringCompanyId)?.BiosecurityOptPageHtmlDto ?? new BiosecurityOptPageHtmlDto());
            }
        });

        // An OSI company's officer asks the admins of sharing companies to turn recording on.
        app.MapPost("api/monitor/opt-in-email", async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<CompanyAdminIdList>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var osi = store.FindCompany(user?.ActiveCompanyId);
                if (user == null || osi?.IsOsiCompany != true || !store.IsMember(user.Id, osi.Id))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var admins = (dto?.CompanyAdminIds ?? new List<long>()).Select(id => store.FindUser(id)).Where(u => u != null).ToList();
                foreach (var admin in admins)
                {
                    log.LogInformation("Opt-in request from {Company} to {Email}: {Link}", osi.Name, admin.Email,
                        $"{context.Request.Scheme}://{context.Request.Host}/Biosecurity");
                }
                return Api.Ok(admins.Count > 0);
            }
        });

        // Of the user's companies that can share with the monitoring company, the active one, else one they administer.
        app.MapGet("api/monitor/{monitoringCompanyId:long}/most-relevant-sharing-company",
            (HttpContext context, long monitoringCompanyId) =>
            {
                lock (store.Lock)
                {
                    var user = store.FindUser(context.UserId());
                    if (user == null)
                    {
                        return Api.Fail<SharingCompanyDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                    }
                    var sharing = store.ActiveMemberships(user.Id).Select(m => m.CompanyId)
                        .Where(c => store.MonitoringCompanyIds(c).Contains(monitoringCompanyId))
                        .OrderByDescending(c => c == user.ActiveCompanyId).ThenByDescending(c => store.IsCompanyAdmin(user.Id, c)).ToList();
                    return Api.Ok(new SharingCompanyDto { CompanyId = sharing.Count == 0 ? null : sharing[0] });
                }
            });
    }

    /// <summary>The properties the OSI company monitors, then those it suggested, with their contacts.</summary>
    private static List<OsiPropertyOrSuggestedPropertyDto> Properties(Store store, long companyId)
    {
        var monitored = (store.OsiMonitoredPropertyIds.GetValueOrDefault(companyId) ?? new HashSet<long>())
            .Select(id => store.FindProperty(id)).Where(p => p != null).Select(p =>
            {
                var contact = store.FindUser(store.Memberships.Where(m => m.CompanyId == p.OwningCompanyId && m.Status == CompanyMembershipStatus.Active)
                    .OrderByDescending(m => m.IsAdmin).Select(m => (long?)m.UserId).FirstOrDefault());
                var centre = Store.BoundaryCentre(p.Boundary);
                return new OsiPropertyOrSuggestedPropertyDto
                {
                    PropertyIdOrSuggestionId = p.Id, IsRealProperty = true, IsRecordingEnabled = store.IsSharingApproved(p.OwningCompanyId, companyId),
                    Name = p.Name, Address = p.Address, IndustryId = p.IndustryId, Lat = centre?.Latitude, Lng = centre?.Longitude,
                    ContactFirstName = contact?.FirstName, ContactLastName = contact?.LastName, ContactEmail = contact?.Email, ContactPhoneNumber = contact?.PhoneNumber
                };
            });
        var suggested = store.SuggestedProperties.Where(p => p.SuggestingCompanyId == companyId).Select(p => new OsiPropertyOrSuggestedPropertyDto
        {
            PropertyIdOrSuggestionId = p.Id, IsRealProperty = false, Name = p.PropertyName, Address = p.PropertyAddress, IndustryId = p.IndustryId,
            Lat = p.Latitude, Lng = p.Longitude, ContactEmail = p.Email, ContactPhoneNumber = p.Phone
        });
        return monitored.Concat(suggested).ToList();
    }

    /// <summary>The properties connection tracing knows: those monitored and those of companies that share with the OSI company.</summary>
    private static IEnumerable<PropertyRecord> Traceable(Store store, long companyId)
    {
        var monitored = store.OsiMonitoredPropertyIds.GetValueOrDefault(companyId) ?? new HashSet<long>();
        return store.Properties.Where(p => !p.IsDeleted && (monitored.Contains(p.Id) || store.IsSharingApproved(p.OwningCompanyId, companyId)));
    }

    private static bool Contains(string value, string text) => text.Length == 0 || value?.Contains(text, StringComparison.OrdinalIgnoreCase) == true;

    private static string Cell(string value) =>
        value == null ? "" : value.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? $"\"{value.Replace("\"", "\"\"")}\"" : value;

    /// <summary>Answers for members (or, where changing, admins) of an OSI company only.</summary>
    private static IResult Osi(Store store, HttpContext context, long companyId, bool admin, Func<IResult> answer)
    {
        lock (store.Lock)
        {
            var userId = context.UserId();
            if (userId == null || store.FindCompany(companyId)?.IsOsiCompany != true ||
                !(admin ? store.IsCompanyAdmin(userId.Value, companyId) : store.IsMember(userId.Value, companyId)))
            {
                return Api.Fail<object>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return answer();
        }
    }
}
