// Stand-in back end: the account set-up flow's routes that read the biosecurity (OSI) side: an OSI company's upload of
// the properties it suggests to their owners (by email), linking a suggestion to one of the user's properties, the
// OSI companies' opt-in page text, the opt-in email to company admins, and the company an OSI invite is for.
// The emails are not sent: their links are written to the log.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Portable.Dtos.Companies;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class AccountSetupEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/osi-companies/{osiCompanyId:long}/properties", async (HttpContext context, long osiCompanyId, ILogger<Store> log) =>
        {
            var dto = await Api.Body<SuggestedMonitoredPropertyList>(context.Request);
            lock (store.Lock)
            {
                var userId = context.UserId();
                if (userId == null || store.FindCompany(osiCompanyId)?.IsOsiCompany != true || !store.IsCompanyAdmin(userId.Value, osiCompanyId))
                {
                    return Api.Fail<SuggestedMonitoredPropertyBulkUploadResultDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var rows = dto?.Properties?.Where(p => p != null && !string.IsNullOrWhiteSpace(p.PropertyName) && !string.IsNullOrWhiteSpace(p.Email)).ToList() ?? new();
                foreach (var row in rows)
                {
                    store.SuggestedProperties.Add(new SuggestedPropertyDto
                    {
                        Id = store.NextId(), SuggestingCompanyId = osiCompanyId, PropertyName = row.PropertyName.Trim(), PropertyAddress = row.Address?.Trim(),
                        Email = row.Email.Trim(), Phone = row.Phone?.Trim(), IndustryId = row.IndustryId?.Trim(), Latitude = row.Latitude, Longitude = row.Longitude,
                        Reasons = new List<SuggestedPropertyReasonDto>()
                    });
                }
                foreach (var email in rows.Select(r => r.Email.Trim()).Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    var owner = store.FindUser(email);
                    log.LogInformation("Suggested properties email for {Email}: {Link}", email, owner?.PasswordHash != null
                        ? $"{Host(context)}/Setup/User/{owner.Id}?referral={UserRegistrationReferral.SuggestedProperty}&referral-company-id={osiCompanyId}"
                        : $"{Host(context)}/register");
                }
                return Api.Ok(new SuggestedMonitoredPropertyBulkUploadResultDto());
            }
        });

        app.MapPost("api/properties/suggestions/convert", async (HttpContext context) =>
        {
            var dto = await Api.Body<ConvertSuggestionToMonitorDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var suggestion = store.SuggestedProperties.FirstOrDefault(s => s.Id == dto?.SuggestionId);
                var property = store.FindProperty(dto?.PropertyId);
                if (user == null || suggestion == null || !SameText(suggestion.Email, user.Email))
                {
                    return Api.NotFound<bool>();
                }
                if (!store.CanManageProperty(user.Id, property))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                // The suggesting OSI company now monitors the user's property, under the industry id given.
                store.SuggestedProperties.Remove(suggestion);
                if (!store.OsiMonitoredPropertyIds.TryGetValue(suggestion.SuggestingCompanyId, out var monitored))
                {
                    store.OsiMonitoredPropertyIds[suggestion.SuggestingCompanyId] = monitored = new HashSet<long>();
                }
                monitored.Add(property.Id);
                var industryId = string.IsNullOrWhiteSpace(dto.IndustryId) ? suggestion.IndustryId : dto.IndustryId.Trim();
                if (!string.IsNullOrWhiteSpace(industryId))
                {
                    store.PropertyIndustryIds[(suggestion.SuggestingCompanyId, property.Id)] = industryId;
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/User/Properties/IndustryIds", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return user == null
                    ? Api.Fail<List<PropertyIndustryIdDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized)
                    : Api.Ok(store.PropertiesWithIndustryIds(user));
            }
        });

        app.MapGet("api/monitor/BiosecurityOptPageHtml/{monitoringCompanyId:long}", (long monitoringCompanyId) =>
        {
            lock (store.Lock)
            {
                return store.OsiCompanies().All(c => c.Id != monitoringCompanyId)
                    ? Api.NotFound<BiosecurityOptPageHtmlDto>()
                    : Api.Ok(store.OsiDetails.GetValueOrDefault(monitoringCompanyId)?.BiosecurityOptPageHtmlDto ?? new BiosecurityOptPageHtmlDto());
            }
        });

        app.MapPost("api/monitor/opt-in-email", async (HttpContext context, ILogger<Store> log) =>
        {
            var dto = await Api.Body<CompanyAdminIdList>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var company = store.FindCompany(user?.ActiveCompanyId);
                if (user == null || company == null)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                // Only admins of the sender's active company are written to.
                var admins = (dto?.CompanyAdminIds ?? new List<long>()).Distinct()
                    .Where(id => store.ActiveMembers(company.Id).Any(m => m.UserId == id && m.IsAdmin)).Select(id => store.FindUser(id)).ToList();
                if (admins.Count == 0)
                {
                    return Api.BadRequest<bool>(ErrorCode.NotFound);
                }
                foreach (var admin in admins)
                {
                    log.LogInformation("Turn-on-recording email from {Sender} to {Email}: {Link}", Store.FullName(user), admin.Email, $"{Host(context)}/Setup/BiosecurityOpt");
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/monitor/{monitoringCompanyId:long}/most-relevant-sharing-company", (HttpContext context, long monitoringCompanyId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<SharingCompanyDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                // The user's company that the OSI company is connected to, else the active one.
                var companyIds = store.ActiveMemberships(user.Id).Select(m => m.CompanyId).ToList();
                var connected = companyIds.FirstOrDefault(id => store.ConnectedOsiCompanies(id).Any(c => c.Id == monitoringCompanyId));
                long? chosen = connected != 0 ? connected : companyIds.Contains(user.ActiveCompanyId ?? 0) ? user.ActiveCompanyId : companyIds.Cast<long?>().FirstOrDefault();
                return Api.Ok(new SharingCompanyDto { CompanyId = chosen });
            }
        });
    }

    /// <summary>
    /// The suggestion as the user sees it: an existing property of the user's companies with the same name or
    /// address is given as the one it matches in the uploaded sheet; otherwise the OSI company suggests a new one.
    /// </summary>
    public static SuggestedPropertyDto ForUser(Store store, UserRecord user, SuggestedPropertyDto suggestion)
    {
        var similar = store.ActiveMemberships(user.Id).SelectMany(m => store.CompanyProperties(m.CompanyId)).FirstOrDefault(p =>
            SameText(p.Name, suggestion.PropertyName) || (!string.IsNullOrWhiteSpace(p.Address) && SameText(p.Address, suggestion.PropertyAddress)));
        var reason = similar == null
            ? new SuggestedPropertyReasonDto { ReasonType = SuggestedPropertyReasonType.NewPropertyOSI }
            : new SuggestedPropertyReasonDto { ReasonType = SuggestedPropertyReasonType.ExistingPropertyDataEntrySheet, SimilarPropertyId = similar.Id };
        return new SuggestedPropertyDto
        {
            Id = suggestion.Id, SuggestingCompanyId = suggestion.SuggestingCompanyId, PropertyName = suggestion.PropertyName, PropertyAddress = suggestion.PropertyAddress,
            Email = suggestion.Email, Phone = suggestion.Phone, Latitude = suggestion.Latitude, Longitude = suggestion.Longitude, IndustryId = suggestion.IndustryId,
            Reasons = new List<SuggestedPropertyReasonDto> { reason }
        };
    }

    private static string Host(HttpContext context) => $"{context.Request.Scheme}://{context.Request.Host}";

    /// <summary>Case- and space-insensitive equality of two texts (emails, names, addresses).</summary>
    private static bool SameText(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
