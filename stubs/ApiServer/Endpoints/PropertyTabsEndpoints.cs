// Stand-in back end: a property's tabs: its teams (and each member's settings on the property), rules, check-in
// questions, jobs, locations of interest and visitors. Saving a tab's content changes what the property's kiosk shows.
// Tabs of paid features answer Forbidden to changes while the property has no paid licence. Also the check-in QR code.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos;
using Portable.Dtos.Documents;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using QRCoder;

namespace ApiServer.Endpoints;

public static class PropertyTabsEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        MapTeams(app, store);
        MapRules(app, store);
        MapQuestions(app, store);
        MapJobs(app, store);
        MapVisitors(app, store);

        // The QR code of the property's check-in link (the kiosk's link for phones): a PNG, or a PDF for the poster.
        app.MapGet("api/properties/{propertyId:long}/check-in-qr", (HttpContext context, long propertyId, bool withFrame) => PropertyEndpoints.WithProperty<byte[]>(store, context, propertyId, (_, property) =>
        {
            var kiosk = KioskSettingsEndpoints.Kiosk(store, property);
            var link = KioskSettingsEndpoints.CheckInLink(context, kiosk);
            return Api.Ok(withFrame
                ? PdfByteQRCodeHelper.GetQRCode(link, QRCodeGenerator.ECCLevel.Q, 20)
                : PngByteQRCodeHelper.GetQRCode(link, QRCodeGenerator.ECCLevel.Q, 20));
        }));
    }

    private static void MapTeams(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/teams", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<List<PropertyTeamDto>>(store, context, propertyId, (_, property) =>
            Api.Ok(store.Teams.Where(t => t.PropertyIds.Contains(property.Id) && store.FindCompany(t.CompanyId) != null)
                .OrderBy(t => t.Name).Select(t => PropertyTeam(store, property.Id, t)).ToList())));

        // The teams of the user's active company, from which one is added to the property.
        app.MapGet("api/properties/{propertyId:long}/teams/add", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<TeamListDto>(store, context, propertyId, (user, _) =>
            Api.Ok(new TeamListDto
            {
                Teams = store.Teams.Where(t => t.CompanyId == user.ActiveCompanyId).OrderBy(t => t.Name)
                    .Select(t => new TeamDto { Id = t.Id, Name = t.Name, SubscriptionLevel = t.SubscriptionLevel, Members = new List<TeamMemberDto>(), AssignedProperties = new List<PropertyCardDto>() })
                    .ToList()
            })));

        app.MapPost("api/properties/{propertyId:long}/teams", async (HttpContext context, long propertyId) =>
        {
            var teamId = await Api.Body<long>(context.Request);
            return PropertyEndpoints.WithProperty<long>(store, context, propertyId, (user, property) =>
            {
                var team = store.FindTeam(teamId);
                if (team == null)
                {
                    return Api.NotFound<long>();
                }
                if (!store.IsCompanyAdmin(user.Id, team.CompanyId))
                {
                    return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                if (team.PropertyIds.Contains(property.Id))
                {
                    return Api.BadRequest<long>(ErrorCode.PropertyTeamAlreadyExists);
                }
                team.PropertyIds.Add(property.Id);
                return Api.Ok(team.Id);
            });
        });

        app.MapDelete("api/properties/{propertyId:long}/teams/{teamId:long}", (HttpContext context, long propertyId, long teamId) => PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (user, property) =>
        {
            var team = store.FindTeam(teamId);
            if (team == null || !team.PropertyIds.Contains(property.Id))
            {
                return Api.NotFound<bool>();
            }
            if (!CanManageTeamOnProperty(store, user, property.Id, team))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            team.PropertyIds.Remove(property.Id);
            return Api.Ok(true);
        }));

        app.MapPut("api/properties/{propertyId:long}/team-membership-admin", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<UpdatePropertyTeamMemberDto>(context.Request);
            return WithTeamMember(store, context, propertyId, dto, setting => setting.IsPropertyAdmin = dto.IsPropertyAdmin);
        });

        app.MapPut("api/properties/{propertyId:long}/team-membership-notification", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<UpdatePropertyTeamMemberDto>(context.Request);
            return WithTeamMember(store, context, propertyId, dto, setting => setting.IsCheckInNotificationsDisabled = dto.DisableCheckInOutNotifications);
        });

        app.MapPut("api/properties/{propertyId:long}/company/{companyId:long}/update-contact", async (HttpContext context, long propertyId, long companyId) =>
        {
            var contactUserId = await Api.Body<long>(context.Request);
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (user, property) =>
            {
                if (!store.IsCompanyAdmin(user.Id, companyId))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.MustBeCompanyAdminToViewPage);
                }
                // The contact is a member of one of the company's teams on the property.
                if (!TeamMembersOnProperty(store, property.Id).Any(x => x.Team.CompanyId == companyId && x.Membership.UserId == contactUserId))
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                store.PropertyCompanyContacts[(property.Id, companyId)] = contactUserId;
                return Api.Ok(true);
            });
        });
    }

    private static void MapRules(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/rules", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<PropertyRulesDto>(store, context, propertyId, (_, property) =>
            Api.Ok(store.PropertyRules.GetValueOrDefault(property.Id) ?? new PropertyRulesDto { FarmId = property.Id, Rules = new List<string>() })));

        app.MapPost("api/properties/{propertyId:long}/rules", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<PropertyRulesDto>(context.Request);
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                if (!store.PropertyFeatures(property).IsPropertyRulesFeatureEnabled)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                SetRules(store, property.Id, dto ?? new PropertyRulesDto());
                return Api.Ok(true);
            });
        });

        MapCopy(app, store, "rules", f => f.IsPropertyRulesFeatureEnabled, (from, to) =>
        {
            var rules = store.PropertyRules.GetValueOrDefault(from) ?? new PropertyRulesDto { Rules = new List<string>() };
            SetRules(store, to, new PropertyRulesDto
            {
                WarningHeader = rules.WarningHeader, Rules = rules.Rules.ToList(),
                File1Id = rules.File1Id, File1Link = rules.File1Link, File1Description = rules.File1Description,
                File2Id = rules.File2Id, File2Link = rules.File2Link, File2Description = rules.File2Description,
            });
        });
    }

    private static void MapQuestions(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/questions", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<List<CheckInQuestionDto>>(store, context, propertyId, (_, property) =>
            Api.Ok(Questions(store, property.Id))));

        app.MapPost("api/properties/{propertyId:long}/questions", async (HttpContext context, long propertyId) =>
        {
            var dtos = await Api.Body<List<CheckInQuestionEditDto>>(context.Request) ?? new List<CheckInQuestionEditDto>();
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                if (!store.PropertyFeatures(property).IsCheckInQuestionsFeatureEnabled)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                // Every question needs its text; a visitor answers it at check-in.
                if (dtos.Any(q => string.IsNullOrWhiteSpace(q?.Text)))
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                SetQuestions(store, property.Id, dtos.OrderBy(q => q.OrderNum).Select(q => new CheckInQuestionDto
                {
                    Name = q.Name?.Trim(), Text = q.Text.Trim(), NotifyOnYesNo = q.NotifyOnYesNo
                }));
                return Api.Ok(true);
            });
        });

        MapCopy(app, store, "questions", f => f.IsCheckInQuestionsFeatureEnabled, (from, to) =>
            SetQuestions(store, to, Questions(store, from).Select(q => new CheckInQuestionDto { Name = q.Name, Text = q.Text, NotifyOnYesNo = q.NotifyOnYesNo })));
    }

    private static void MapJobs(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/jobs", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<SelectedJobsDto>(store, context, propertyId, (_, property) =>
            Api.Ok(new SelectedJobsDto { JobMasterList = store.Jobs.OrderBy(j => j.Name).ToList(), SelectedJobs = Jobs(store, property.Id) })));

        app.MapPost("api/properties/{propertyId:long}/jobs", async (HttpContext context, long propertyId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (_, property) =>
            {
                if (!store.PropertyFeatures(property).IsPropertyJobsFeatureEnabled)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                SetJobs(store, property.Id, ids);
                return Api.Ok(true);
            });
        });

        MapCopy(app, store, "jobs", f => f.IsPropertyJobsFeatureEnabled, (from, to) => SetJobs(store, to, store.PropertyJobIds.GetValueOrDefault(from) ?? new List<long>()));
    }

    /// <summary>
    /// The visitors tab: everyone who checked in at the property (kiosk or phone link), with their inductions. Shared
    /// documents come with the visitor's documents, which no record here holds, so there are none to verify.
    /// </summary>
    private static void MapVisitors(WebApplication app, Store store)
    {
        app.MapGet("api/properties/{propertyId:long}/visitors/overview", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<List<VisitorOverviewDto>>(store, context, propertyId, (_, property) =>
            Api.Ok(Visitors(store, property.Id))));

        app.MapGet("api/properties/{propertyId:long}/visitors/{userId:long}", (HttpContext context, long propertyId, long userId) => PropertyEndpoints.WithProperty<VisitorDetailsDto>(store, context, propertyId, (_, property) =>
        {
            var visitor = store.FindUser(userId);
            if (visitor == null || store.Visits.All(v => v.PropertyId != property.Id || v.UserId != userId))
            {
                return Api.NotFound<VisitorDetailsDto>();
            }
            var membership = store.ActiveMemberships(visitor.Id).FirstOrDefault(m => m.CompanyId == visitor.ActiveCompanyId);
            var inducted = store.VisitorInductions.TryGetValue((property.Id, userId), out var induction);
            return Api.Ok(new VisitorDetailsDto
            {
                VisitingUserId = visitor.Id, Name = Store.FullName(visitor), CompanyName = store.FindCompany(visitor.ActiveCompanyId)?.Name,
                CompanyJobTitle = membership?.JobTitle, Email = visitor.Email, PhoneNumber = visitor.PhoneNumber, IsInducted = inducted,
                InductedByName = inducted ? Store.FullName(store.FindUser(induction.ByUserId)) : null, InductedAtUtc = inducted ? induction.AtUtc : null,
                SharedDocuments = new List<SharedDocumentDetailsDto>(),
            });
        }));

        app.MapPost("api/properties/{propertyId:long}/visitors/induction", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<InductVisitorDto>(context.Request);
            return PropertyEndpoints.WithProperty<List<VisitorOverviewDto>>(store, context, propertyId, (user, property) =>
            {
                if (!store.PropertyFeatures(property).IsVisitorInductionsFeatureEnabled)
                {
                    return Api.Fail<List<VisitorOverviewDto>>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                if (dto == null || store.Visits.All(v => v.PropertyId != property.Id || v.UserId != dto.VisitingUserId))
                {
                    return Api.NotFound<List<VisitorOverviewDto>>();
                }
                if (dto.Revert)
                {
                    store.VisitorInductions.Remove((property.Id, dto.VisitingUserId));
                }
                else
                {
                    store.VisitorInductions[(property.Id, dto.VisitingUserId)] = (user.Id, DateTime.UtcNow);
                }
                return Api.Ok(Visitors(store, property.Id));
            });
        });

        app.MapPost("api/properties/{propertyId:long}/visitors/document-verification", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<List<VisitorOverviewDto>>(store, context, propertyId, (_, _) => Api.NotFound<List<VisitorOverviewDto>>()));
    }

    private static List<VisitorOverviewDto> Visitors(Store store, long propertyId) =>
        store.Visits.Where(v => v.PropertyId == propertyId).GroupBy(v => v.UserId).Select(g =>
        {
            var visitor = store.FindUser(g.Key);
            return new VisitorOverviewDto
            {
                VisitingUserId = g.Key, Name = visitor == null ? null : Store.FullName(visitor), CompanyName = store.FindCompany(visitor?.ActiveCompanyId)?.Name,
                LastVisitDateUtc = g.Max(v => v.CheckInUtc), IsInducted = store.VisitorInductions.ContainsKey((propertyId, g.Key)),
            };
        }).OrderByDescending(v => v.LastVisitDateUtc).ToList();

    /// <summary>
    /// The copy-properties list (the other properties the user manages whose feature is unlocked) and the copy
    /// itself, which copies to those of the given ids only.
    /// </summary>
    private static void MapCopy(WebApplication app, Store store, string tab, Func<PropertyFeaturesDto, bool> unlocked, Action<long, long> copy)
    {
        app.MapGet($"api/properties/{{propertyId:long}}/{tab}/copy-properties", (HttpContext context, long propertyId) => PropertyEndpoints.WithProperty<List<PropertyTextDto>>(store, context, propertyId, (user, property) =>
            Api.Ok(CopyTargets(store, user, property, unlocked).Select(p => PropertyEndpoints.Text(store, p)).ToList())));

        app.MapPost($"api/properties/{{propertyId:long}}/{tab}/copy", async (HttpContext context, long propertyId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            return PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (user, property) =>
            {
                if (!unlocked(store.PropertyFeatures(property)))
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                var targets = CopyTargets(store, user, property, unlocked).Where(p => ids.Contains(p.Id)).ToList();
                if (targets.Count != ids.Distinct().Count())
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                foreach (var target in targets)
                {
                    copy(property.Id, target.Id);
                }
                return Api.Ok(true);
            });
        });
    }

    private static IEnumerable<PropertyRecord> CopyTargets(Store store, UserRecord user, PropertyRecord property, Func<PropertyFeaturesDto, bool> unlocked) =>
        store.Properties.Where(p => !p.IsDeleted && p.Id != property.Id && store.CanManageProperty(user.Id, p) && unlocked(store.PropertyFeatures(p)))
            .OrderBy(p => p.Name);

    private static void SetRules(Store store, long propertyId, PropertyRulesDto dto)
    {
        var rules = new PropertyRulesDto
        {
            Id = store.PropertyRules.GetValueOrDefault(propertyId)?.Id ?? store.NextId(),
            FarmId = propertyId,
            WarningHeader = dto.WarningHeader,
            Rules = (dto.Rules ?? new List<string>()).ToList(),
            LastModifiedUtc = DateTime.UtcNow,
            File1Id = FileId(store, dto.File1Id, dto.File1Bytes), File1Link = dto.File1Link, File1Description = dto.File1Description,
            File2Id = FileId(store, dto.File2Id, dto.File2Bytes), File2Link = dto.File2Link, File2Description = dto.File2Description,
        };
        store.PropertyRules[propertyId] = rules;
        var kiosk = store.Kiosks.FirstOrDefault(k => k.PropertyId == propertyId);
        if (kiosk != null)
        {
            kiosk.Setup.Rules = rules;
            kiosk.ContentLastChangedUtc = DateTime.UtcNow;
        }
    }

    /// <summary>A newly uploaded file gets an id; the stand-in keeps no file bytes.</summary>
    private static string FileId(Store store, string fileId, byte[] bytes) => bytes != null ? store.NextId().ToString() : fileId;

    private static List<CheckInQuestionDto> Questions(Store store, long propertyId) =>
        (store.PropertyQuestions.GetValueOrDefault(propertyId) ?? new List<CheckInQuestionDto>()).OrderBy(q => q.OrderNum).ToList();

    private static void SetQuestions(Store store, long propertyId, IEnumerable<CheckInQuestionDto> questions)
    {
        var list = questions.Select((q, i) => { q.Id = store.NextId(); q.OrderNum = i; return q; }).ToList();
        store.PropertyQuestions[propertyId] = list;
        var kiosk = store.Kiosks.FirstOrDefault(k => k.PropertyId == propertyId);
        if (kiosk != null)
        {
            kiosk.Setup.CheckInQuestions = list.ToList();
            kiosk.ContentLastChangedUtc = DateTime.UtcNow;
        }
    }

    private static List<JobDto> Jobs(Store store, long propertyId)
    {
        var ids = store.PropertyJobIds.GetValueOrDefault(propertyId) ?? new List<long>();
        return store.Jobs.Where(j => ids.Contains(j.Id)).OrderBy(j => j.Name).ToList();
    }

    private static void SetJobs(Store store, long propertyId, IEnumerable<long> ids)
    {
        // Only jobs on the system admins' list can be picked.
        store.PropertyJobIds[propertyId] = ids.Where(id => store.Jobs.Any(j => j.Id == id)).Distinct().ToList();
        var kiosk = store.Kiosks.FirstOrDefault(k => k.PropertyId == propertyId);
        if (kiosk != null)
        {
            kiosk.Setup.Jobs = Jobs(store, propertyId);
            kiosk.ContentLastChangedUtc = DateTime.UtcNow;
        }
    }

    private static IEnumerable<(TeamRecord Team, TeamMembershipRecord Member, MembershipRecord Membership)> TeamMembersOnProperty(Store store, long propertyId) =>
        store.Teams.Where(t => t.PropertyIds.Contains(propertyId))
            .SelectMany(t => t.Members.Select(m => (Team: t, Member: m, Membership: store.Memberships.FirstOrDefault(cm => cm.Id == m.CompanyMembershipId))))
            .Where(x => x.Membership != null);

    private static PropertyTeamMemberSetting Setting(Store store, long propertyId, TeamMembershipRecord member) =>
        store.PropertyTeamMemberSettings.GetValueOrDefault((propertyId, member.Id))
        ?? new PropertyTeamMemberSetting { IsPropertyAdmin = member.IsPropertyAdmin, IsCheckInNotificationsDisabled = !member.IsCheckInNotificationsEnabled };

    /// <summary>A team's company admins, and the team's leaders and property admins on this property, manage it here.</summary>
    private static bool CanManageTeamOnProperty(Store store, UserRecord user, long propertyId, TeamRecord team) =>
        store.IsCompanyAdmin(user.Id, team.CompanyId)
        || team.Members.Any(m => store.Memberships.Any(cm => cm.Id == m.CompanyMembershipId && cm.UserId == user.Id)
                                 && (m.IsTeamLeader || Setting(store, propertyId, m).IsPropertyAdmin));

    private static IResult WithTeamMember(Store store, HttpContext context, long propertyId, UpdatePropertyTeamMemberDto dto, Action<PropertyTeamMemberSetting> change) =>
        PropertyEndpoints.WithProperty<bool>(store, context, propertyId, (user, property) =>
        {
            var found = TeamMembersOnProperty(store, property.Id).FirstOrDefault(x => x.Member.Id == dto?.TeamMembershipId);
            if (found.Team == null)
            {
                return Api.NotFound<bool>();
            }
            if (!CanManageTeamOnProperty(store, user, property.Id, found.Team))
            {
                return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            var setting = Setting(store, property.Id, found.Member);
            change(setting);
            store.PropertyTeamMemberSettings[(property.Id, found.Member.Id)] = setting;
            return Api.Ok(true);
        });

    private static PropertyTeamDto PropertyTeam(Store store, long propertyId, TeamRecord team)
    {
        var company = store.FindCompany(team.CompanyId);
        return new PropertyTeamDto
        {
            TeamId = team.Id,
            TeamName = team.Name,
            CompanyId = team.CompanyId,
            CompanyName = company?.Name,
            CompanyContactUserId = store.PropertyCompanyContacts.TryGetValue((propertyId, team.CompanyId), out var contact) ? contact : null,
            PropertyTeamMembers = team.Members.Select(m =>
            {
                var setting = Setting(store, propertyId, m);
                return TeamsEndpoints.Member(store, team, company, m, setting.IsPropertyAdmin, setting.IsCheckInNotificationsDisabled);
            }).OrderBy(m => m.FullName).ToList(),
        };
    }
}
