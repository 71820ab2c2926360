// Stand-in back end: the account set-up flow's own routes: tracking a started set-up, linking a property an OSI company
// suggested (uploaded by the biosecurity area into Store.SuggestedProperties) to one of the user's properties, and the
// user's properties with the industry ids OSI companies gave them; and the set-up flags of the user info.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using Portable.Dtos.User;

namespace ApiServer.Endpoints;

public static class AccountSetupEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        // The set-up page tracks the flow it starts, for the user or the invited pre-user the link was for.
        app.MapPost("api/analytics/track/registration-started", async (HttpContext context) =>
        {
            var dto = await Api.Body<Portable.Dtos.TrackRegistrationDto>(context.Request);
            lock (store.Lock)
            {
                if (store.FindUser(dto?.UserOrPreUserId) == null)
                {
                    return Api.NotFound<bool>();
                }
                store.RegistrationsStarted.Add(dto);
                return Api.Ok(true);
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
    }

    /// <summary>
    /// The user info's set-up flags: properties left without a company are offered to claim first; then the OSI
    /// company waiting for its opt-in, and the team locator (seats given by a
    /// system admin on the company's features; billing stays unpaid) for its admins and team leaders.
    /// </summary>
    public static UserInfoDto WithSetUpFlags(Store store, UserRecord user, UserInfoDto info)
    {
        store.OfferPropertiesLeftWithoutCompany(user);
        var active = store.FindCompany(info.ActiveCompanyId);
        if (active == null)
        {
            return info;
        }
        info.IdOfOsiCompanyRequestingToMonitorActiveCompany = store.OsiCompanyRequestingToMonitor(active.Id);
        info.ActiveCompanyHasTeamLocator = store.HasTeamLocator(active.Id);
        info.IsTeamLeader = store.Teams.Any(t => t.CompanyId == active.Id &&
            t.Members.Any(tm => tm.IsTeamLeader && store.Memberships.Any(m => m.Id == tm.CompanyMembershipId && m.UserId == user.Id)));
        return info;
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

    /// <summary>Case- and space-insensitive equality of two texts (emails, names, addresses).</summary>
    private static bool SameText(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
}
