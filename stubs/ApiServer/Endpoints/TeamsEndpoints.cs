// Stand-in back end: teams (list, create, settings, members, call order, delete, properties) and the team locator.
// Also the company's automatic check-out setting that the teams page shows.
// The locator shows where team members checked in, from their visits (kiosk and check-in link) at the company's
// properties. A team's subscription level stays Standard (unpaid).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;

namespace ApiServer.Endpoints;

public static class TeamsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/companies/{companyId:long}/teams", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(new TeamListDto { Teams = store.Teams.Where(t => t.CompanyId == companyId).OrderBy(t => t.Name).Select(t => Dto(store, t)).ToList() })));

        app.MapGet("api/companies/{companyId:long}/team-locator-teams", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(new TeamListDto { Teams = store.Teams.Where(t => t.CompanyId == companyId).OrderBy(t => t.Name).Select(t => Dto(store, t)).ToList() })));

        app.MapGet("api/" + ApiRoutes.Companies.GetAutoCheckoutWithEtdConfig(0).Replace("/0/", "/{companyId:long}/"), (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(store.AutoCheckoutConfigs.GetValueOrDefault(companyId) ?? new GetAutoCheckoutWithEtdConfigDto())));

        app.MapPost("api/" + ApiRoutes.Companies.UpdateAutoCheckoutWithEtdConfig(0).Replace("/0/", "/{companyId:long}/"), async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<SetAutoCheckoutWithEtdConfigDto>(context.Request);
            return WithMember(store, context, companyId, () =>
            {
                var user = store.FindUser(context.UserId());
                if (!store.IsCompanyAdmin(user.Id, companyId))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                store.AutoCheckoutConfigs[companyId] = dto?.IsEnabled == true
                    ? new GetAutoCheckoutWithEtdConfigDto
                    {
                        IsEnabled = true, EnabledAtDateTimeUtc = System.DateTime.UtcNow, EnabledByUserName = Store.FullName(user),
                        WasEnabledBySystemAdmin = user.IsSystemAdmin
                    }
                    : new GetAutoCheckoutWithEtdConfigDto();
                return Api.Ok(true);
            });
        });

        app.MapPost("api/companies/{companyId:long}/teams", async (HttpContext context, long companyId) =>
        {
            var dto = await Api.Body<TeamCreateDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null || store.FindCompany(companyId) == null || !store.IsCompanyAdmin(user.Id, companyId))
                {
                    return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<long>(ErrorCode.Unknown);
                }
                if (store.Teams.Any(t => t.CompanyId == companyId && string.Equals(t.Name, dto.Name.Trim(), System.StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.BadRequest<long>(ErrorCode.TeamNameAlreadyExists);
                }
                var team = new TeamRecord { Id = store.NextId(), CompanyId = companyId, Name = dto.Name.Trim() };
                store.Teams.Add(team);
                return Api.Ok(team.Id);
            }
        });

        app.MapGet("api/teams/{teamId:long}", (HttpContext context, long teamId) =>
            WithTeam(store, context, teamId, false, team => Api.Ok(Dto(store, team))));

        app.MapGet("api/teams/{teamId:long}/available-company-members", (HttpContext context, long teamId) =>
            WithTeam(store, context, teamId, false, team => Api.Ok(store.Memberships
                .Where(m => m.CompanyId == team.CompanyId && m.Status == CompanyMembershipStatus.Active && team.Members.All(tm => tm.CompanyMembershipId != m.Id))
                .Select(m => new AvailableCompanyMemberDto { CompanyMembershipId = m.Id, FullName = Store.FullName(store.FindUser(m.UserId)) })
                .OrderBy(m => m.FullName).ToList())));

        app.MapPost("api/teams/{teamId:long}/memberships", async (HttpContext context, long teamId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new();
            return WithTeam(store, context, teamId, true, team =>
            {
                foreach (var id in ids.Distinct())
                {
                    if (store.Memberships.Any(m => m.Id == id && m.CompanyId == team.CompanyId) && team.Members.All(tm => tm.CompanyMembershipId != id))
                    {
                        team.Members.Add(new TeamMembershipRecord { Id = store.NextId(), CompanyMembershipId = id });
                    }
                }
                return Api.Ok(Dto(store, team).Members);
            });
        });

        app.MapDelete("api/teams/{teamId:long}/memberships/{teamMembershipId:long}", (HttpContext context, long teamId, long teamMembershipId) =>
            WithTeam(store, context, teamId, true, team => team.Members.RemoveAll(m => m.Id == teamMembershipId) == 0 ? Api.NotFound<bool>() : Api.Ok(true)));

        app.MapPost("api/teams/{teamId:long}/settings", async (HttpContext context, long teamId) =>
        {
            var dto = await Api.Body<TeamUpdateDto>(context.Request);
            return WithTeam(store, context, teamId, true, team =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Name))
                {
                    return Api.BadRequest<TeamDto>(ErrorCode.Unknown);
                }
                if (store.Teams.Any(t => t != team && t.CompanyId == team.CompanyId && string.Equals(t.Name, dto.Name.Trim(), System.StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.BadRequest<TeamDto>(ErrorCode.TeamNameAlreadyExists);
                }
                team.Name = dto.Name.Trim();
                foreach (var member in team.Members)
                {
                    member.IsTeamLeader = dto.LeaderTeamMembershipIds?.Contains(member.Id) == true;
                    member.IsPropertyAdmin = dto.PropertyAdminTeamMembershipIds?.Contains(member.Id) == true;
                    member.IsCheckInNotificationsEnabled = dto.CheckInNotificationsEnabledMembershipIds?.Contains(member.Id) == true;
                }
                return Api.Ok(Dto(store, team));
            });
        });

        app.MapPost("api/teams/{teamId:long}/call-sequence", async (HttpContext context, long teamId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new();
            return WithTeam(store, context, teamId, true, team =>
            {
                foreach (var member in team.Members)
                {
                    var index = ids.IndexOf(member.Id);
                    member.CallSequence = index < 0 ? null : index + 1;
                }
                return Api.Ok(true);
            });
        });

        app.MapDelete("api/teams/{teamId:long}", (HttpContext context, long teamId) =>
            WithTeam(store, context, teamId, true, team => Api.Ok(store.Teams.Remove(team))));

        app.MapPost("api/teams/{teamId:long}/properties", async (HttpContext context, long teamId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new();
            return WithTeam(store, context, teamId, true, team =>
            {
                team.PropertyIds.AddRange(ids.Except(team.PropertyIds).Distinct().ToList());
                return Api.Ok(true);
            });
        });

        app.MapDelete("api/teams/{teamId:long}/properties/{propertyId:long}", (HttpContext context, long teamId, long propertyId) =>
            WithTeam(store, context, teamId, true, team => team.PropertyIds.Remove(propertyId) ? Api.Ok(true) : Api.NotFound<bool>()));

        // The properties a team can be given: its company's that it doesn't cover yet.
        app.MapGet("api/teams/{teamId:long}/available-properties", (HttpContext context, long teamId) =>
            WithTeam(store, context, teamId, false, team => Api.Ok(store.CompanyProperties(team.CompanyId)
                .Where(p => !team.PropertyIds.Contains(p.Id)).Select(p => PropertyEndpoints.Text(store, p)).ToList())));

        // Each team member with where they are checked in (a visit at one of the company's properties not checked out),
        // when last seen there (the last check-out, or check-in while on site) and their past visits.
        app.MapGet("api/companies/{companyId:long}/team-locator", (HttpContext context, long companyId) =>
            WithMember(store, context, companyId, () => Api.Ok(TeamMembers(store, companyId)
                .Select(g =>
                {
                    var visits = Visits(store, companyId, g.Key);
                    var current = visits.FirstOrDefault(v => v.Visit.CheckOutUtc == null);
                    return new TeamMemberLocationDto
                    {
                        UserId = g.Key,
                        Name = Store.FullName(store.FindUser(g.Key)),
                        PhoneNumber = store.FindUser(g.Key)?.PhoneNumber,
                        TeamNames = g.Select(x => x.Team.Name).OrderBy(n => n).ToList(),
                        CompanyMembershipStatus = g.First().Membership.Status,
                        IsActive = g.First().Membership.Status == CompanyMembershipStatus.Active,
                        IsOnSite = current.Visit != null,
                        LastSeenUtc = visits.Select(v => v.Visit.CheckOutUtc ?? v.Visit.CheckInUtc).Cast<System.DateTime?>().FirstOrDefault(),
                        CurrentVisit = current.Visit == null ? null : Visit<TeamMemberVisitDto>(current.Visit, current.Property),
                        History = visits.Where(v => v.Visit.CheckOutUtc != null).Select(v => Visit<TeamMemberVisitDto>(v.Visit, v.Property)).ToList(),
                    };
                }).OrderBy(m => m.Name).ToList())));

        // The team members' visits at the company's properties that began in the picked range (the whole of its last day).
        // The page narrows them by team and property itself, so the filter's team and property ids are not applied here.
        app.MapPost("api/companies/{companyId:long}/team-locator/history", async (HttpContext context, long companyId) =>
        {
            var filter = await Api.Body<TeamLocatorHistoryFilterDto>(context.Request) ?? new TeamLocatorHistoryFilterDto();
            return WithMember(store, context, companyId, () =>
            {
                var histories = Histories(store, companyId, filter);
                return Api.Ok(new TeamLocatorHistoryDto
                {
                    Histories = histories,
                    PropertiesFilterDto = histories.Select(h => h.PropertyId).Distinct().Select(id => PropertyEndpoints.Text(store, store.FindProperty(id))).ToList()
                });
            });
        });

        // The history's export: those visits of the teams and properties selected on the page, as CSV.
        app.MapPost("api/companies/{companyId:long}/team-locator/history/report", async (HttpContext context, long companyId) =>
        {
            var filter = await Api.Body<TeamLocatorHistoryFilterDto>(context.Request) ?? new TeamLocatorHistoryFilterDto();
            return WithMember(store, context, companyId, () =>
            {
                var csv = new StringBuilder();
                ReportsEndpoints.Row(csv, "Name", "Teams", "Property", "Checked in (UTC)", "Checked out (UTC)", "Job", "Comments");
                foreach (var h in Histories(store, companyId, filter).Where(h => h.TeamIds.Any(filter.TeamIds.Contains) && filter.PropertyIds.Contains(h.PropertyId)))
                {
                    ReportsEndpoints.Row(csv, h.Name, h.TeamName, h.PropertyLocatedAt, ReportsEndpoints.Date(h.CheckInTimeUtc), ReportsEndpoints.Date(h.EndTimeUtc), h.JobName, h.VisitComment);
                }
                return Api.Ok(ReportsEndpoints.File($"Team locator history {filter.CustomStartTime:yyyy-MM-dd} to {filter.CustomEndTime:yyyy-MM-dd}.csv", csv));
            });
        });
    }

    /// <summary>The team members' visits at the company's properties that began in the filter's range (the whole of its last day).</summary>
    private static List<TeamMemberVisitHistoryDto> Histories(Store store, long companyId, TeamLocatorHistoryFilterDto filter) =>
        TeamMembers(store, companyId).SelectMany(g => Visits(store, companyId, g.Key)
            .Where(v => v.Visit.CheckInUtc >= filter.CustomStartTime && v.Visit.CheckInUtc < filter.CustomEndTime.Date.AddDays(1))
            .Select(v =>
            {
                var history = Visit<TeamMemberVisitHistoryDto>(v.Visit, v.Property);
                history.PropertyId = v.Property.Id;
                history.Name = Store.FullName(store.FindUser(g.Key));
                history.TeamName = string.Join(", ", g.Select(x => x.Team.Name).OrderBy(n => n));
                history.TeamIds = g.Select(x => x.Team.Id).ToList();
                history.QuestionAnswers = v.Visit.CheckIn?.CheckInAnswers ?? new();
                return history;
            })).ToList();

    /// <summary>The company's team members by user, each with the teams they are in.</summary>
    private static IEnumerable<IGrouping<long, (TeamRecord Team, MembershipRecord Membership)>> TeamMembers(Store store, long companyId) =>
        store.Teams.Where(t => t.CompanyId == companyId)
            .SelectMany(t => t.Members.Select(m => (Team: t, Membership: store.Memberships.FirstOrDefault(cm => cm.Id == m.CompanyMembershipId))))
            .Where(x => x.Membership != null)
            .GroupBy(x => x.Membership.UserId);

    /// <summary>The user's visits (kiosk and check-in link) at the company's properties, newest first.</summary>
    private static List<(VisitRecord Visit, PropertyRecord Property)> Visits(Store store, long companyId, long userId)
    {
        var properties = store.CompanyProperties(companyId).ToDictionary(p => p.Id);
        return store.Visits.Where(v => v.UserId == userId && properties.ContainsKey(v.PropertyId)).OrderByDescending(v => v.CheckInUtc)
            .Select(v => (v, properties[v.PropertyId])).ToList();
    }

    /// <summary>A visit as the locator shows it, in the property's time zone. No arrival (the phone app's) is kept.</summary>
    private static T Visit<T>(VisitRecord visit, PropertyRecord property) where T : TeamMemberVisitDto, new() => new T
    {
        PropertyLocatedAt = property.Name, PropertyTimezone = property.TimeZone, JobName = visit.CheckIn?.SelectedJob?.Name,
        VisitComment = visit.CheckIn?.Comments, StartTimeUtc = visit.CheckInUtc, CheckInTimeUtc = visit.CheckInUtc, EndTimeUtc = visit.CheckOutUtc
    };

    private static IResult WithMember(Store store, HttpContext context, long companyId, System.Func<IResult> answer)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            if (user == null || store.FindCompany(companyId) == null || !store.IsMember(user.Id, companyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return answer();
        }
    }

    private static IResult WithTeam(Store store, HttpContext context, long teamId, bool admin, System.Func<TeamRecord, IResult> answer)
    {
        lock (store.Lock)
        {
            var user = store.FindUser(context.UserId());
            var team = store.FindTeam(teamId);
            if (user == null || team == null || !store.IsMember(user.Id, team.CompanyId))
            {
                return Api.NotFound<bool>();
            }
            if (admin && !store.IsCompanyAdmin(user.Id, team.CompanyId))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return answer(team);
        }
    }

    private static TeamDto Dto(Store store, TeamRecord team)
    {
        var company = store.FindCompany(team.CompanyId);
        return new TeamDto
        {
            Id = team.Id,
            Name = team.Name,
            SubscriptionLevel = team.SubscriptionLevel,
            AssignedProperties = store.Properties.Where(p => !p.IsDeleted && team.PropertyIds.Contains(p.Id)).Select(p => PropertyEndpoints.Card(store, p)).ToList(),
            Members = team.Members.Select(tm => Member(store, team, company, tm, tm.IsPropertyAdmin, !tm.IsCheckInNotificationsEnabled))
                .OrderBy(m => m.CallSequence ?? int.MaxValue).ThenBy(m => m.FullName).ToList(),
        };
    }

    /// <summary>A team member as the team's and the property's team lists show them, with the property admin and
    /// notification settings of the list.</summary>
    public static TeamMemberDto Member(Store store, TeamRecord team, CompanyRecord company, TeamMembershipRecord tm,
        bool isPropertyAdmin, bool isCheckInNotificationsDisabled)
    {
        var membership = store.Memberships.FirstOrDefault(m => m.Id == tm.CompanyMembershipId);
        var user = store.FindUser(membership?.UserId);
        return new TeamMemberDto
        {
            TeamMembershipId = tm.Id,
            UserId = user?.Id,
            FullName = Store.FullName(user),
            Email = user?.Email,
            PhoneNumber = user?.PhoneNumber,
            TeamName = team.Name,
            CompanyName = company?.Name,
            CompanyMembershipStatus = membership?.Status ?? CompanyMembershipStatus.Active,
            IsCompanyAdmin = membership?.IsAdmin == true,
            IsTeamLeader = tm.IsTeamLeader,
            IsPropertyAdmin = isPropertyAdmin,
            IsCheckInNotificationsDisabled = isCheckInNotificationsDisabled,
            CallSequence = tm.CallSequence,
        };
    }
}
