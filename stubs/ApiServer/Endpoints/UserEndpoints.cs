// Stand-in back end: the logged-in user's info and active company, and creating a company.
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.User;

namespace ApiServer.Endpoints;

public static class UserEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/User/UserInfo", (HttpContext context) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                return user == null ? Api.Fail<UserInfoDto>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized) : Api.Ok(SystemMaintenanceEndpoints.Ghosting(context, AccountSetupEndpoints.WithSetUpFlags(store, user, UserInfo(store, user))));
            }
        });

        app.MapGet("api/User/SetActiveCompany", (HttpContext context, long companyId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || !store.IsMember(user.Id, companyId))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                user.ActiveCompanyId = companyId;
                return Api.Ok(true);
            }
        });

        app.MapPost("api/" + ApiRoutes.Companies.CreateCompany(), async (HttpContext context) =>
        {
            var dto = await Api.Body<CompanyCreateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<long?>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name) || store.Companies.Any(c => !c.IsDeleted && string.Equals(c.Name, dto.Name.Trim(), System.StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.BadRequest<long?>(ErrorCode.CompanyNameNotAvailable);
                }
                var company = store.AddCompany(dto.Name, user);
                company.Details = dto;
                user.ActiveCompanyId = company.Id;
                return Api.Ok<long?>(company.Id);
            }
        });
    }

    public static UserInfoDto UserInfo(Store store, UserRecord user)
    {
        var companies = store.ActiveMemberships(user.Id)
            .Select(m => new CompanyForSwitcherDto { Id = m.CompanyId, Name = store.FindCompany(m.CompanyId).Name, IsAdmin = m.IsAdmin })
            .ToList();
        if (user.ActiveCompanyId != null && companies.All(c => c.Id != user.ActiveCompanyId) && !user.IsSystemAdmin)
        {
            user.ActiveCompanyId = companies.FirstOrDefault()?.Id;
        }
        var active = store.FindCompany(user.ActiveCompanyId);
        return new UserInfoDto
        {
            Id = user.Id,
            UserId = user.Id,
            FirstName = user.FirstName,
            LastName = user.LastName,
            Email = user.Email,
            IsSystemAdmin = user.IsSystemAdmin,
            ActiveCompanyId = active?.Id,
            ActiveCompany = active == null ? null : new CompanyForSwitcherDto { Id = active.Id, Name = active.Name, IsAdmin = store.IsCompanyAdmin(user.Id, active.Id) },
            Companies = companies,
            IsCompanyAdmin = active != null && store.IsCompanyAdmin(user.Id, active.Id),
            CanSeeVisitedProperties = active != null,
            IsActiveCompanyOsi = active?.IsOsiCompany == true,
            ActiveCompanyHasTasksOnWebEnabled = active?.IsTasksOnWebEnabled == true,
            ActiveCompanyHasCompanyIncidentsEnabled = active != null && store.IncidentsPlanCompanyIds.Contains(active.Id),
            ActiveCompanyHasMonitoringCompany = active != null && store.MonitoringCompanyIds(active.Id).Count > 0,
            ActiveCompanyHasApprovedMonitoringCompany = active != null && store.MonitoringCompanyIds(active.Id).Any(o => store.IsSharingApproved(active.Id, o)),
        };
    }
}
