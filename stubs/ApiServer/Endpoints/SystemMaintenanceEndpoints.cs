// Stand-in back end: the system administrators' api: privileged users, acting as another user, the status
// banner every page reads, companies (their members, property transfers and merges), deleting users, countries,
// analytics and the trial configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using BriroBex.Portable.Common.Enums;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Enums;
using Portable.Dtos.Enums.SystemMaintenance;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.SystemMaintenance;
using Portable.Dtos.SystemMaintenance.Jobs;
using Portable.Dtos.User;
using Portable.Dtos.Users;

namespace ApiServer.Endpoints;

public static class SystemMaintenanceEndpoints
{
    /// <summary>The claim that holds the system admin's own id while they act as another user.</summary>
    private const string AccessedByClaim = "AccessedBy";

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/system-status", () =>
        {
            lock (store.Lock)
            {
                var banner = store.StatusBanner;
                // An expired banner is no longer shown.
                return Api.Ok(banner.ExpiryTimeUtc != default && banner.ExpiryTimeUtc < DateTime.UtcNow ? new StatusBannerMessageDto() : banner);
            }
        });

        app.MapPost("api/system-status", async (HttpContext context) =>
        {
            var dto = await Api.Body<StatusBannerMessageDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                store.StatusBanner = dto ?? new StatusBannerMessageDto();
                return Api.Ok(true);
            }
        });

        app.MapGet("api/SystemMaintenance/Users", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<List<UserWithElevatedPrivilegesDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(store.Users.Where(u => Store.PrivilegeOf(u) != ElevatedPrivilege.None).Select(Privileged).ToList());
            }
        });

        app.MapGet("api/SystemMaintenance/Users/Id", (HttpContext context, string email) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var user = store.FindUser(email);
                return user == null ? Api.NotFound<long>() : Api.Ok(user.Id);
            }
        });

        app.MapPost("api/SystemMaintenance/Users/{userId:long}/Privileges", async (HttpContext context, long userId) =>
        {
            var level = await Api.Body<ElevatedPrivilege>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<UserWithElevatedPrivilegesDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var user = store.FindUser(userId);
                if (user == null)
                {
                    return Api.NotFound<UserWithElevatedPrivilegesDto>();
                }
                user.ElevatedPrivilege = level;
                user.IsSystemAdmin = level == ElevatedPrivilege.Full;
                return Api.Ok(Privileged(user));
            }
        });

        app.MapPost("api/SystemMaintenance/AccessUser", async (HttpContext context) =>
        {
            var dto = await Api.Body<UserSelectionDto>(context.Request);
            var text = dto?.UserIdOrEmail?.Trim();
            UserRecord target;
            long? accessedBy = long.TryParse(context.User.FindFirstValue(AccessedByClaim), out var by) ? by : null;
            lock (store.Lock)
            {
                // No user given ends acting as another user.
                if (string.IsNullOrEmpty(text) && accessedBy != null)
                {
                    target = store.FindUser(accessedBy);
                    accessedBy = null;
                }
                else
                {
                    var admin = store.FindUser(accessedBy ?? context.UserId());
                    if (admin == null || !Store.Roles(admin).Any(r => r is UserRoleType.Admin or UserRoleType.Agent))
                    {
                        return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                    }
                    if (string.IsNullOrEmpty(text))
                    {
                        return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                    }
                    target = long.TryParse(text, out var id) ? store.FindUser(id) : store.FindUser(text);
                    if (target == null)
                    {
                        return Api.NotFound<bool>();
                    }
                    accessedBy = target.Id == admin.Id ? null : admin.Id;
                }
            }
            var claims = new List<Claim> { new(ClaimTypes.NameIdentifier, target.Id.ToString()) };
            if (accessedBy != null)
            {
                claims.Add(new Claim(AccessedByClaim, accessedBy.ToString()));
            }
            await context.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme,
                new ClaimsPrincipal(new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme)));
            return Api.Ok(true);
        });

        // The background jobs dashboard is a server program of its own; the stand-in has no jobs to show.
        app.MapGet("hangfire", () => Results.Content(
            "<!DOCTYPE html><html><body><h1>Background jobs</h1><p>Succeeded: 0 &middot; Failed: 0 &middot; Scheduled: 0</p></body></html>",
            "text/html"));

        app.MapGet("api/system-maintenance/companies", (HttpContext context, int skip, string take, string search,
            bool callerLimit, bool locatorLimit, bool smsLimit, bool smsWarn, CompaniesSortColumn sortColumn, bool descending) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin, UserRoleType.SystemSupport))
                {
                    return Api.Fail<PaginatedCompaniesDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                // No seats or SMS are paid for, so the over-limit filters match no company.
                var rows = callerLimit || locatorLimit || smsLimit || smsWarn
                    ? new List<CompanyDetailsForSystemDto>()
                    : store.Companies.Where(c => !c.IsDeleted).Select(c => CompanyForSystem(store, c))
                        .Where(c => string.IsNullOrEmpty(search) || c.Id.ToString() == search
                            || c.Name?.Contains(search, StringComparison.OrdinalIgnoreCase) == true
                            || c.ChargeBeeId?.Contains(search, StringComparison.OrdinalIgnoreCase) == true)
                        .ToList();
                Func<CompanyDetailsForSystemDto, object> key = sortColumn switch
                {
                    CompaniesSortColumn.Name => c => c.Name,
                    CompaniesSortColumn.ChargeBeeId => c => c.ChargeBeeId,
                    CompaniesSortColumn.NumPaidPropertyLicences => c => c.NumPaidPropertyLicences,
                    CompaniesSortColumn.PropertySubscriptionLevel => c => c.PropertySubscriptionLevel,
                    _ => c => c.Id
                };
                var sorted = descending ? rows.OrderByDescending(key) : rows.OrderBy(key);
                var page = sorted.Skip(skip);
                if (int.TryParse(take, out var count))
                {
                    page = page.Take(count);
                }
                return Api.Ok(new PaginatedCompaniesDto { Items = page.ToList(), Total = rows.Count });
            }
        });

        app.MapGet("api/SystemMaintenance/companies/{companyId:long}/DeletableStatus", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || company == null)
                {
                    return Api.NotFound<DeleteCompanyDetailsForSystemDto>();
                }
                var members = store.Memberships.Count(m => m.CompanyId == companyId && m.Status == CompanyMembershipStatus.Active);
                var chargeBeeId = store.SystemCompanyDetails.GetValueOrDefault(companyId)?.ChargebeeId;
                return Api.Ok(new DeleteCompanyDetailsForSystemDto
                {
                    Id = company.Id, Name = company.Name, ChargeBeeId = chargeBeeId, NumMembers = members,
                    NumProperties = store.CompanyProperties(companyId).Count(), NumTeams = store.Teams.Count(t => t.CompanyId == companyId),
                    // A company with a billing account is not deleted here.
                    CanDelete = string.IsNullOrEmpty(chargeBeeId)
                });
            }
        });

        app.MapDelete("api/SystemMaintenance/companies/{companyId:long}", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || company == null)
                {
                    return Api.NotFound<bool>();
                }
                if (!string.IsNullOrEmpty(store.SystemCompanyDetails.GetValueOrDefault(companyId)?.ChargebeeId))
                {
                    return Api.BadRequest<bool>(ErrorCode.Forbidden);
                }
                company.IsDeleted = true;
                return Api.Ok(true);
            }
        });

        app.MapPost("api/SystemMaintenance/companies/{companyId:long}", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<SystemCompanyUpdateDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || store.FindCompany(companyId) == null || dto == null)
                {
                    return Api.NotFound<bool>();
                }
                store.SystemCompanyDetails[companyId] = new SystemCompanyUpdateDto
                {
                    ChargebeeId = string.IsNullOrWhiteSpace(dto.ChargebeeId) ? null : dto.ChargebeeId.Trim(),
                    CountryCode = dto.CountryCode?.Trim()
                };
                return Api.Ok(true);
            }
        });

        // Adds the registered users of the emails as active members; an email no user has, or an active member's, fails.
        app.MapPost("api/system-maintenance/companies/{companyId:long}/memberships", async (HttpContext context, long companyId) =>
        {
            var emails = await Api.Body<List<string>>(context.Request) ?? new List<string>();
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || company == null)
                {
                    return Api.NotFound<BulkAddMembersResultDto>();
                }
                var result = new BulkAddMembersResultDto();
                foreach (var email in emails.Select(e => e?.Trim()).Where(e => !string.IsNullOrEmpty(e)))
                {
                    var user = store.FindUser(email);
                    var membership = store.Memberships.FirstOrDefault(m => m.CompanyId == companyId && m.UserId == user?.Id);
                    if (user == null || membership?.Status == CompanyMembershipStatus.Active)
                    {
                        result.FailedToAddEmails.Add(email);
                        continue;
                    }
                    // An invite or a request to join the company becomes the active membership.
                    store.ActivateMembership(membership ?? store.AddMembership(company, user, CompanyMembershipStatus.Active, isAdmin: false));
                    result.SuccessfullyAddedEmails.Add(email);
                }
                return Api.Ok(result);
            }
        });

        // Moves the properties to the company, as its transfer dialog says: their teams (so their members and admins
        // on them) and contacts go, they become public, and the email (a member of the company) becomes the contact.
        app.MapPost("api/system-maintenance/companies/{companyId:long}/properties", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<TransferPropertiesDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || store.FindCompany(companyId) == null || dto == null)
                {
                    return Api.NotFound<bool>();
                }
                var contact = store.FindUser(dto.ContactEmail);
                if (contact == null || store.ActiveMemberships(contact.Id).All(m => m.CompanyId != companyId))
                {
                    return Api.BadRequest<bool>(ErrorCode.InvalidEmailAddress);
                }
                var properties = (dto.PropertyIds ?? new List<long>()).Select(id => store.FindProperty(id)).ToList();
                if (properties.Count == 0 || properties.Contains(null))
                {
                    return Api.BadRequest<bool>(ErrorCode.PropertyNotFound);
                }
                foreach (var property in properties)
                {
                    store.Teams.ForEach(t => t.PropertyIds.Remove(property.Id));
                    foreach (var key in store.PropertyCompanyContacts.Keys.Where(k => k.PropertyId == property.Id).ToList())
                    {
                        store.PropertyCompanyContacts.Remove(key);
                    }
                    store.SetPropertyOwner(property, companyId);
                    property.IsPublic = true;
                    store.PropertyCompanyContacts[(property.Id, companyId)] = contact.Id;
                }
                return Api.Ok(true);
            }
        });

        // The retained company takes the absorbed companies' members, teams, properties and property groups; the
        // absorbed companies are removed. A user in both keeps the retained company's membership, now in both's teams.
        app.MapPost("api/system-maintenance/companies/{companyId:long}/absorbed-companies", async (HttpContext context, long companyId) =>
        {
            var absorbedIds = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || store.FindCompany(companyId) == null)
                {
                    return Api.NotFound<MergeCompaniesResultDto>();
                }
                var absorbed = absorbedIds.Distinct().Select(id => store.FindCompany(id)).ToList();
                if (absorbed.Count == 0 || absorbed.Any(c => c == null || c.Id == companyId))
                {
                    return Api.Ok(new MergeCompaniesResultDto { ErrorMessage = "Pick one or more other companies that exist." });
                }
                foreach (var company in absorbed)
                {
                    var teams = store.Teams.Where(t => t.CompanyId == company.Id).ToList();
                    foreach (var membership in store.Memberships.Where(m => m.CompanyId == company.Id).ToList())
                    {
                        var kept = store.Memberships.FirstOrDefault(m => m.CompanyId == companyId && m.UserId == membership.UserId);
                        if (kept == null)
                        {
                            membership.CompanyId = companyId;
                            continue;
                        }
                        store.Memberships.Remove(membership);
                        teams.SelectMany(t => t.Members).Where(tm => tm.CompanyMembershipId == membership.Id).ToList().ForEach(tm => tm.CompanyMembershipId = kept.Id);
                    }
                    teams.ForEach(t => t.CompanyId = companyId);
                    store.PropertyGroups.Where(g => g.CompanyId == company.Id).ToList().ForEach(g => g.CompanyId = companyId);
                    store.Properties.Where(p => p.OwningCompanyId == company.Id).ToList().ForEach(p => store.SetPropertyOwner(p, companyId));
                    // The properties it managed are managed by the retained company, unless that owns or manages them already.
                    foreach (var property in store.Properties.Where(p => p.ManagingCompanyIds.Remove(company.Id)))
                    {
                        if (property.OwningCompanyId != companyId && !property.ManagingCompanyIds.Contains(companyId))
                        {
                            property.ManagingCompanyIds.Add(companyId);
                        }
                    }
                    company.IsDeleted = true;
                }
                return Api.Ok(new MergeCompaniesResultDto { IsSuccess = true });
            }
        });

        app.MapPost("api/system-maintenance/users", async (HttpContext context) =>
        {
            var term = (await Api.Body<string>(context.Request))?.Trim();
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<DeleteUserConfirmationDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(DeleteConfirmation(store, term));
            }
        });

        app.MapDelete("api/system-maintenance/users/{userId:long}", (HttpContext context, long userId) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || !DeleteUser(store, userId))
                {
                    return Api.BadRequest<bool>(ErrorCode.Forbidden);
                }
                return Api.Ok(true);
            }
        });

        // Bulk user deletion: each user of the list (ids or emails) is looked up and deleted as the single delete does it.
        app.MapPost("api/system-maintenance/users/delete-info", async (HttpContext context) =>
        {
            var csv = await Api.Body<string>(context.Request) ?? "";
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<List<DeleteUserConfirmationDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(csv.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(term => DeleteConfirmation(store, term)).ToList());
            }
        });

        app.MapPost("api/system-maintenance/users/delete", async (HttpContext context) =>
        {
            var userIds = (await Api.Body<List<long>>(context.Request) ?? new List<long>()).Distinct().ToList();
            lock (store.Lock)
            {
                // A user who can't be deleted fails the call; the others are deleted.
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || userIds.Count(id => DeleteUser(store, id)) < userIds.Count)
                {
                    return Api.BadRequest<bool>(ErrorCode.Forbidden);
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/system-maintenance/check-property-exist/{propertyId:long}", (HttpContext context, long propertyId) =>
        {
            lock (store.Lock)
            {
                return HasRole(store, context, UserRoleType.SystemAdmin)
                    ? Api.Ok(store.FindProperty(propertyId) != null)
                    : Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
        });

        app.MapPost("api/system-maintenance/delete-properties", async (HttpContext context) =>
        {
            var propertyIds = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var properties = propertyIds.Select(id => store.FindProperty(id)).Where(p => p != null).ToList();
                properties.ForEach(p => p.IsDeleted = true);
                return Api.Ok(properties.Count > 0);
            }
        });

        app.MapGet("api/system-maintenance/countries", () =>
        {
            lock (store.Lock)
            {
                return Api.Ok(store.Countries.OrderBy(c => c.PhonePrefixSortOrder).ThenBy(c => c.Name).ToList());
            }
        });

        app.MapPost("api/system-maintenance/countries", async (HttpContext context) =>
        {
            var dto = await Api.Body<CountryDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name) || string.IsNullOrWhiteSpace(dto.IsoDualCode))
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                // Countries are keyed by their two-letter code: saving one that exists updates it.
                store.Countries.RemoveAll(c => string.Equals(c.IsoDualCode, dto.IsoDualCode, StringComparison.OrdinalIgnoreCase));
                store.Countries.Add(dto);
                return Api.Ok(true);
            }
        });

        app.MapGet("api/system-maintenance/analytics", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<AnalyticsStatsDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var companies = store.Companies.Where(c => !c.IsDeleted).Select(c => c.Id).ToHashSet();
                var active = store.Memberships.Where(m => m.Status == CompanyMembershipStatus.Active && companies.Contains(m.CompanyId)).ToList();
                return Api.Ok(new AnalyticsStatsDto
                {
                    TotalNumberOfUsers = store.Users.Count,
                    TotalNumberOfFarms = store.PropertyCount(),
                    TotalNumberOfCompanies = companies.Count,
                    TotalNumberOfCompanyAdmins = active.Where(m => m.IsAdmin).Select(m => m.UserId).Distinct().Count()
                });
            }
        });

        app.MapGet("api/system-maintenance/analytics/users/csv", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder("Id,Email,FirstName,LastName,Companies\n");
                foreach (var user in store.Users)
                {
                    csv.Append($"{user.Id},{Csv(user.Email)},{Csv(user.FirstName)},{Csv(user.LastName)},{store.ActiveMemberships(user.Id).Count()}\n");
                }
                return Api.Ok(File("users.csv", csv));
            }
        });

        app.MapGet("api/system-maintenance/analytics/system/csv", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<FileDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder("Users,Companies,Properties\n");
                csv.Append($"{store.Users.Count},{store.Companies.Count(c => !c.IsDeleted)},{store.PropertyCount()}\n");
                return Api.Ok(File("system.csv", csv));
            }
        });

        app.MapPost("api/system-maintenance/property-access", async (HttpContext context) =>
        {
            var search = (await Api.Body<string>(context.Request))?.Trim();
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin, UserRoleType.SystemSupport))
                {
                    return Api.Fail<List<PropertyAccessDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                // A property matches by its id, name or address, or by its company's name or an admin's email.
                var rows = store.SystemProperties().Select(p => PropertyAccess(store, p))
                    .Where(a => !string.IsNullOrEmpty(search) && (a.PropertyId.ToString() == search
                        || new[] { a.PropertyName, a.PropertyAddress, a.CompanyName, a.AdminEmail }
                            .Any(v => v?.Contains(search, StringComparison.OrdinalIgnoreCase) == true)))
                    .ToList();
                return Api.Ok(rows);
            }
        });

        app.MapGet("api/system-maintenance/property-map", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin, UserRoleType.SystemSupport))
                {
                    return Api.Fail<string>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var csv = new StringBuilder("PropertyId,Name,Company,Latitude,Longitude\n");
                foreach (var row in store.SystemProperties().Where(p => p.Latitude != null && p.Longitude != null)
                    .GroupBy(p => p.PropertyId).Select(g => g.First()))
                {
                    var company = store.FindCompany(row.CompanyId)?.Name;
                    csv.Append(FormattableString.Invariant($"{row.PropertyId},{Csv(row.Name)},{Csv(company)},{row.Latitude},{row.Longitude}\n"));
                }
                return Api.Ok(csv.ToString());
            }
        });

        app.MapGet("api/system-maintenance/properties/{propertyId:long}/locations-of-interest", (HttpContext context, long propertyId) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<LocationOfInterestSysAdminDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var property = store.FindProperty(propertyId);
                if (property == null)
                {
                    return Api.Fail<LocationOfInterestSysAdminDto>(StatusCodes.Status404NotFound, ErrorCode.PropertyNotFound);
                }
                // A GeoJSON feature collection: each location's shape with its details as the feature's properties.
                var features = store.PropertyLocationsOfInterest(property.Id).Select(l => new Feature(l.Location?.Geometry,
                    new Dictionary<string, object>
                    {
                        ["name"] = l.Name, ["type"] = l.Type.ToString(), ["color"] = l.Color, ["notes"] = l.Notes, ["reference"] = l.Reference
                    }, l.Id.ToString())).ToList();
                return Api.Ok(new LocationOfInterestSysAdminDto
                {
                    PropertyName = property.Name,
                    // Base64, as the properties page downloads it.
                    LocationsOfInterest = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new FeatureCollection(features))))
                });
            }
        });

        app.MapGet("api/system-maintenance/properties/{propertyId:long}/incidents", (HttpContext context, long propertyId) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<PropertyIncidentsDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (store.FindProperty(propertyId) == null)
                {
                    return Api.Fail<PropertyIncidentsDto>(StatusCodes.Status404NotFound, ErrorCode.PropertyDoesNotExist);
                }
                return Api.Ok(new PropertyIncidentsDto
                {
                    PropertyIncidents = store.Incidents.Where(i => i.PropertyId == propertyId).Select(i => new IncidentForSystemMaintenanceDto
                    {
                        Id = i.Id, Title = i.Incident.Title, Description = i.Incident.Description,
                        AffectedPersonName = $"{i.Incident.PersonFirstName} {i.Incident.PersonLastName}".Trim(),
                        IncidentTypes = i.Incident.IncidentTypes ?? new()
                    }).ToList()
                });
            }
        });

        app.MapPost("api/system-maintenance/properties/{propertyId:long}/incidents/delete", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<PropertyIncidentsToDeleteDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(store.Incidents.RemoveAll(i => i.PropertyId == propertyId && dto?.IncidentIds.Contains(i.Id) == true) > 0);
            }
        });

        app.MapPost("api/system-maintenance/properties/{propertyId:long}/risks/delete", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<PropertyRisksToDeleteDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var risks = store.Risks.Where(r => r.PropertyId == propertyId && !r.IsDeleted && dto?.RisksIds.Contains(r.Id) == true).ToList();
                risks.ForEach(r => r.IsDeleted = true);
                return Api.Ok(risks.Count > 0);
            }
        });

        app.MapPost("api/system-maintenance/companies/{companyId:long}/seats", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<SystemCompanyFeaturesUpdateDto>(context.Request);
            lock (store.Lock)
            {
                var company = store.FindCompany(companyId);
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || company == null || dto == null)
                {
                    return Api.NotFound<bool>();
                }
                store.SystemCompanyFeatures[companyId] = dto;
                company.IsOsiCompany = dto.IsOsiEnabled;
                company.IsTasksOnWebEnabled = dto.IsTasksOnWebEnabled;
                return Api.Ok(true);
            }
        });

        app.MapGet("api/system-maintenance/jobs", () =>
        {
            lock (store.Lock)
            {
                return Api.Ok(new JobListDto { Jobs = store.Jobs.OrderBy(j => j.Name).ToList() });
            }
        });

        app.MapPost("api/system-maintenance/jobs", async (HttpContext context) =>
        {
            var dto = await Api.Body<JobDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                store.Jobs.Add(new JobDto { Id = store.NextId(), Name = dto.Name.Trim(), IsHighRisk = dto.IsHighRisk });
                return Api.Ok(true);
            }
        });

        app.MapPut("api/system-maintenance/jobs", async (HttpContext context) =>
        {
            var dto = await Api.Body<JobListUpdateDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || dto == null)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                foreach (var update in dto.Jobs)
                {
                    var job = store.Jobs.FirstOrDefault(j => j.Id == update.Id);
                    if (job == null)
                    {
                        continue;
                    }
                    if (update.IsMarkedForDeletion)
                    {
                        store.Jobs.Remove(job);
                        foreach (var picked in store.OsiCompanyJobIds.Values)
                        {
                            picked.Remove(job.Id);
                        }
                        continue;
                    }
                    // A blank name keeps the old one.
                    job.Name = string.IsNullOrWhiteSpace(update.Name) ? job.Name : update.Name.Trim();
                    job.IsHighRisk = update.IsHighRisk;
                }
                return Api.Ok(true);
            }
        });

        app.MapGet("api/OsiSystemMaintenance/GetOsiCompanies", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.Admin))
                {
                    return Api.Fail<List<CompanyNameDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(store.Companies.Where(c => !c.IsDeleted && c.IsOsiCompany)
                    .Select(c => new CompanyNameDto { Id = c.Id, Name = c.Name }).ToList());
            }
        });

        app.MapPost("api/OsiSystemMaintenance/MonitorProperty/{companyId:long}/{propertyId:long}", (HttpContext context, long companyId, long propertyId) =>
        {
            lock (store.Lock)
            {
                if (OsiCompany(store, context, companyId) == null)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (store.SystemProperties().All(p => p.PropertyId != propertyId))
                {
                    return Api.BadRequest<bool>(ErrorCode.PropertyNotFound);
                }
                if (!store.OsiMonitoredPropertyIds.TryGetValue(companyId, out var monitored))
                {
                    store.OsiMonitoredPropertyIds[companyId] = monitored = new HashSet<long>();
                }
                monitored.Add(propertyId);
                return Api.Ok(true);
            }
        });

        app.MapGet("api/OsiSystemMaintenance/FormTemplate", (HttpContext context, long id) =>
        {
            lock (store.Lock)
            {
                if (OsiCompany(store, context, id) == null)
                {
                    return Api.NotFound<GetMovementFormTemplateDto>();
                }
                var questions = store.OsiFormTemplates.GetValueOrDefault(id) ?? new List<FormTemplateQuestionDto>();
                return Api.Ok(new GetMovementFormTemplateDto
                {
                    Questions = questions.Select(q => new GetFormTemplateQuestionDto
                    {
                        Title = q.Title, Tag = q.Tag, QuestionType = q.QuestionType, IsShownInGraphs = q.IsShownInGraphs,
                        Options = q.Options?.ToList()
                    }).ToList()
                });
            }
        });

        app.MapPost("api/OsiSystemMaintenance/FormTemplate", async (HttpContext context) =>
        {
            var dto = await Api.Body<SetMovementFormTemplateDto>(context.Request);
            lock (store.Lock)
            {
                if (dto == null || OsiCompany(store, context, dto.CompanyId) == null)
                {
                    return Api.NotFound<SetMovementFormTemplateDto>();
                }
                // Every question needs a title and a tag.
                if (dto.Questions?.Any(q => string.IsNullOrWhiteSpace(q.Title) || string.IsNullOrWhiteSpace(q.Tag)) == true)
                {
                    return Api.BadRequest<SetMovementFormTemplateDto>(ErrorCode.PleaseSelectAnOption);
                }
                store.OsiFormTemplates[dto.CompanyId] = dto.Questions ?? new List<FormTemplateQuestionDto>();
                return Api.Ok(dto);
            }
        });

        app.MapGet("api/OsiSystemMaintenance/GetJobs/{companyId:long}", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                if (OsiCompany(store, context, companyId) == null)
                {
                    return Api.NotFound<SelectedJobsDto>();
                }
                var picked = store.OsiCompanyJobIds.GetValueOrDefault(companyId) ?? new List<long>();
                return Api.Ok(new SelectedJobsDto
                {
                    JobMasterList = store.Jobs.OrderBy(j => j.Name).ToList(),
                    SelectedJobs = store.Jobs.Where(j => picked.Contains(j.Id)).OrderBy(j => j.Name).ToList()
                });
            }
        });

        app.MapPost("api/OsiSystemMaintenance/SetJobs", async (HttpContext context) =>
        {
            var dto = await Api.Body<MonitoringCompanyJobIdsDto>(context.Request);
            lock (store.Lock)
            {
                if (dto == null || OsiCompany(store, context, dto.MonitoringCompanyId) == null)
                {
                    return Api.NotFound<NoContentResponse>();
                }
                store.OsiCompanyJobIds[dto.MonitoringCompanyId] = (dto.JobIds ?? new List<long>())
                    .Where(id => store.Jobs.Any(j => j.Id == id)).Distinct().ToList();
                return Api.Ok(new NoContentResponse());
            }
        });

        app.MapPost("api/OsiSystemMaintenance/SetOsiDetails/{companyId:long}", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<OsiDetailsDto>(context.Request);
            lock (store.Lock)
            {
                var company = OsiCompany(store, context, companyId);
                if (company == null || dto == null)
                {
                    return Api.NotFound<bool>();
                }
                if (dto.InviteEmailSlug?.StartsWith("osi-invite") != true)
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                // The company's name and logo are the company's own, not set here.
                var old = store.OsiDetails.GetValueOrDefault(companyId);
                dto.AppOsiDetailsDto ??= new AppOsiDetailsDto();
                dto.AppOsiDetailsDto.CompanyName = company.Name;
                dto.AppOsiDetailsDto.CompanyLogoUrl = old?.AppOsiDetailsDto?.CompanyLogoUrl;
                if (dto.BiosecurityOptPageHtmlDto != null)
                {
                    dto.BiosecurityOptPageHtmlDto.CompanyLogoUrl_NonEditable = old?.BiosecurityOptPageHtmlDto?.CompanyLogoUrl_NonEditable;
                }
                store.OsiDetails[companyId] = dto;
                return Api.Ok(true);
            }
        });

        app.MapPost("api/OsiSystemMaintenance/UploadMovements/{companyId:long}", async (HttpContext context, long companyId) =>
        {
            var rows = await Api.Body<List<MovementUploadDto>>(context.Request);
            lock (store.Lock)
            {
                if (OsiCompany(store, context, companyId) == null || rows == null)
                {
                    return Api.NotFound<bool>();
                }
                // Each movement needs a source and a destination, by id or industry id.
                if (rows.Count == 0 || rows.Any(r => (r.SourcePropertyId == null && string.IsNullOrWhiteSpace(r.SourcePropertyIndustryId))
                    || (r.DestinationPropertyId == null && string.IsNullOrWhiteSpace(r.DestinationPropertyIndustryId))))
                {
                    return Api.BadRequest<bool>(ErrorCode.PropertyNotFound);
                }
                if (!store.OsiUploadedMovements.TryGetValue(companyId, out var movements))
                {
                    store.OsiUploadedMovements[companyId] = movements = new List<MovementUploadDto>();
                }
                movements.AddRange(rows);
                return Api.Ok(true);
            }
        });

        app.MapPost("api/reports/weekly-visitors/{userId:long}", (HttpContext context, long userId, ILogger<Store> log) =>
        {
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var user = store.FindUser(userId);
                if (user == null)
                {
                    return Api.NotFound<bool>();
                }
                // No email is sent: the log holds what it would carry. A user who unsubscribed gets none.
                if (store.EmailOptOuts.Contains((user.Id, EmailSubscriptionType.WeeklyReport)))
                {
                    log.LogInformation("Weekly visitor report for {Email} not sent: unsubscribed", user.Email);
                    return Api.Ok(true);
                }
                var baseUrl = $"{context.Request.Scheme}://{context.Request.Host}";
                log.LogInformation("Weekly visitor report for {Email}; unsubscribe link: {Link}", user.Email,
                    store.UnsubscribeLink(baseUrl, user, EmailSubscriptionType.WeeklyReport));
                return Api.Ok(true);
            }
        });

        app.MapGet("api/trials/configuration", () =>
        {
            lock (store.Lock)
            {
                return Api.Ok(store.TrialConfiguration);
            }
        });

        app.MapPost("api/trials/configuration", async (HttpContext context) =>
        {
            var dto = await Api.Body<TrialConfigurationDto>(context.Request);
            lock (store.Lock)
            {
                if (!HasRole(store, context, UserRoleType.SystemAdmin) || dto == null)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                store.TrialConfiguration = dto;
                return Api.Ok(true);
            }
        });
    }

    /// <summary>Marks the user info of a system admin acting as another user.</summary>
    public static UserInfoDto Ghosting(HttpContext context, UserInfoDto info)
    {
        info.IsGhosting = context.User.FindFirst(AccessedByClaim) != null;
        return info;
    }

    public static bool HasRole(Store store, HttpContext context, params UserRoleType[] roles)
    {
        var user = store.FindUser(context.UserId());
        return user != null && Store.Roles(user).Any(roles.Contains);
    }

    /// <summary>The biosecurity company a system admin (Admin role) works on, or null.</summary>
    private static CompanyRecord OsiCompany(Store store, HttpContext context, long companyId)
    {
        var company = store.FindCompany(companyId);
        return HasRole(store, context, UserRoleType.Admin) && company?.IsOsiCompany == true ? company : null;
    }

    private static UserWithElevatedPrivilegesDto Privileged(UserRecord user) => new()
    {
        Id = user.Id, FullName = $"{user.FirstName} {user.LastName}".Trim(), Email = user.Email, ElevatedPrivilegeLevel = Store.PrivilegeOf(user)
    };

    /// <summary>
    /// What a system admin sees before deleting a user: a user who is still in a company (and so in its teams and
    /// properties) or holds elevated privileges can't be deleted.
    /// </summary>
    private static DeleteUserConfirmationDto DeleteConfirmation(Store store, UserRecord user)
    {
        var memberships = store.ActiveMemberships(user.Id).ToList();
        int Properties(bool admin) => memberships.Where(m => m.IsAdmin == admin).SelectMany(m => store.CompanyProperties(m.CompanyId)).Distinct().Count();
        return new DeleteUserConfirmationDto
        {
            UserId = user.Id, Name = Store.FullName(user), Email = user.Email, PhoneNumber = user.PhoneNumber,
            Roles = string.Join(", ", Store.Roles(user)), HasConfirmedEmail = user.EmailConfirmed,
            NumberOfCompanies = memberships.Count, NumberOfAdminCompanies = memberships.Count(m => m.IsAdmin),
            NumberOfPropertiesAdmin = Properties(true), NumberOfPropertiesMember = Properties(false),
            CanDelete = memberships.Count == 0 && Store.PrivilegeOf(user) == ElevatedPrivilege.None
        };
    }

    /// <summary>What a system admin sees before deleting the user with this id or email, or that none has it.</summary>
    private static DeleteUserConfirmationDto DeleteConfirmation(Store store, string term)
    {
        var user = long.TryParse(term, out var id) ? store.FindUser(id) : store.FindUser(term);
        return user == null ? new DeleteUserConfirmationDto { NotFound = true, NotFoundTerm = term } : DeleteConfirmation(store, user);
    }

    /// <summary>Deletes the user, with their memberships, when their delete confirmation allows it.</summary>
    private static bool DeleteUser(Store store, long userId)
    {
        var user = store.FindUser(userId);
        if (user == null || !DeleteConfirmation(store, user).CanDelete)
        {
            return false;
        }
        store.Memberships.RemoveAll(m => m.UserId == userId);
        store.Users.Remove(user);
        return true;
    }

    private static CompanyDetailsForSystemDto CompanyForSystem(Store store, CompanyRecord company)
    {
        var details = store.SystemCompanyDetails.GetValueOrDefault(company.Id);
        var features = store.SystemCompanyFeatures.GetValueOrDefault(company.Id) ?? new SystemCompanyFeaturesUpdateDto();
        return new CompanyDetailsForSystemDto
        {
            IsCheckInQuestionsEnabled = features.IsCheckInQuestionsEnabled,
            IsCompanyDocumentsPremium = features.IsCompanyDocumentsSharingEnabled,
            IsEndOfDayNotificationsEnabled = features.IsEndOfDayNotificationsEnabled,
            IsOsiEnabled = company.IsOsiCompany,
            IsPropertyRequiredInIncident = features.IsPropertyRequiredInIncident,
            IsTasksOnWebEnabled = features.IsTasksOnWebEnabled,
            NumEtdCallerSeatsPaid = features.NumEtdCallerSeatsPaid,
            NumTeamLocatorSeatsPaid = features.NumTeamLocatorSeatsPaid,
            SmsLimit = features.SmsLimit,
            SmsWarn = features.SmsWarn,
            Id = company.Id,
            Name = company.Name,
            ChargeBeeId = details?.ChargebeeId,
            CountryCode = details?.CountryCode,
            CompanyAdminIds = store.Memberships
                .Where(m => m.CompanyId == company.Id && m.IsAdmin && m.Status == CompanyMembershipStatus.Active)
                .Select(m => m.UserId).ToList()
        };
    }

    private static PropertyAccessDto PropertyAccess(Store store, SystemPropertyRow property)
    {
        var adminId = store.Memberships
            .Where(m => m.CompanyId == property.CompanyId && m.IsAdmin && m.Status == CompanyMembershipStatus.Active)
            .Select(m => (long?)m.UserId).FirstOrDefault();
        return new PropertyAccessDto
        {
            PropertyId = property.PropertyId,
            PropertyName = property.Name,
            PropertyAddress = property.Address,
            CompanyId = property.CompanyId,
            CompanyName = store.FindCompany(property.CompanyId)?.Name,
            AdminEmail = store.FindUser(adminId)?.Email,
            ConnectionType = property.ConnectionType
        };
    }

    private static string Csv(string value) => value == null ? "" : "\"" + value.Replace("\"", "\"\"") + "\"";

    private static FileDto File(string name, StringBuilder csv) =>
        new() { FileName = name, Bytes = Convert.ToBase64String(Encoding.UTF8.GetBytes(csv.ToString())) };
}
