// Stand-in back end: biosecurity (OSI). Companies opt in to sharing with an OSI company; their people report movements
// to it; the OSI company's dashboard counts what follows (kiosk check-ins at sharing companies' properties and reported
// movements), and connection tracing follows the movements out from the properties of interest.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;
using Portable.Dtos.OsiCompanies;
using Portable.Dtos.Properties;

namespace ApiServer.Endpoints;

public static class BiosecurityEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("api/monitor/{sharingCompanyId:long}", (HttpContext context, long sharingCompanyId) =>
        {
            lock (store.Lock)
            {
                if (!Member(store, context, sharingCompanyId))
                {
                    return Api.Fail<MonitoringCompaniesDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(new MonitoringCompaniesDto
                {
                    MonitoringCompanies = store.MonitoringCompanyIds(sharingCompanyId).Select(id => store.FindCompany(id)).Select(c =>
                    {
                        var opt = store.MonitorOpts.FirstOrDefault(o => o.SharingCompanyId == sharingCompanyId && o.MonitoringCompanyId == c.Id);
                        var by = store.FindUser(opt?.ChangedByUserId);
                        return new MonitoringCompanyDto
                        {
                            CompanyId = c.Id, Name = c.Name, Approved = opt?.Approved == true,
                            TurnedOnByName = by == null ? null : $"{by.FirstName} {by.LastName}".Trim(),
                            TurnedOnByCompany = by == null ? null : store.FindCompany(sharingCompanyId)?.Name,
                            TurnedOnByDate = opt?.ChangedUtc ?? default
                        };
                    }).ToList()
                });
            }
        });

        app.MapPost("api/monitor/companies/{sharingCompanyId:long}/opt/{monitoringCompanyId:long}/", async (HttpContext context, long sharingCompanyId, long monitoringCompanyId) =>
        {
            var dto = await Api.Body<OptDto>(context.Request);
            lock (store.Lock)
            {
                var userId = context.UserId();
                if (userId == null || !store.IsCompanyAdmin(userId.Value, sharingCompanyId) || store.FindCompany(monitoringCompanyId)?.IsOsiCompany != true)
                {
                    return Api.Fail<bool>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                store.MonitorOpts.RemoveAll(o => o.SharingCompanyId == sharingCompanyId && o.MonitoringCompanyId == monitoringCompanyId);
                store.MonitorOpts.Add(new MonitorOptRecord
                {
                    SharingCompanyId = sharingCompanyId, MonitoringCompanyId = monitoringCompanyId, Approved = dto?.Approved == true,
                    ChangedByUserId = userId.Value, ChangedUtc = DateTime.UtcNow
                });
                return Api.Ok(true);
            }
        });

        app.MapGet("api/monitor/OsiDetails/{monitoringCompanyId:long}", (long monitoringCompanyId) =>
        {
            lock (store.Lock)
            {
                var company = store.OsiCompanies().FirstOrDefault(c => c.Id == monitoringCompanyId);
                return company == null ? Api.NotFound<OsiDetailsDto>() : Api.Ok(store.OsiDetails.GetValueOrDefault(company.Id) ?? new OsiDetailsDto { AppOsiDetailsDto = AppDetails(company), BiosecurityOptPageHtmlDto = new BiosecurityOptPageHtmlDto() });
            }
        });
        app.MapGet("api/monitor/OsiAppDetails/{monitoringCompanyId:long}", (long monitoringCompanyId) =>
        {
            lock (store.Lock)
            {
                var company = store.OsiCompanies().FirstOrDefault(c => c.Id == monitoringCompanyId);
                return company == null ? Api.NotFound<AppOsiDetailsDto>() : Api.Ok(AppDetails(store, company));
            }
        });

        // The form the OSI company's system admins set (system maintenance); no questions until then.
        app.MapGet("api/Movements/{osiCompanyId:long}/Template", (long osiCompanyId) =>
        {
            lock (store.Lock)
            {
                return Api.Ok(new GetMovementFormTemplateDto { Questions = TemplateQuestions(store, osiCompanyId) });
            }
        });

        // Check-ins always connect properties; recorded movements and uploaded types as far as the company has them.
        app.MapGet("api/Company/{osiCompanyId:long}/Movements/Types", (long osiCompanyId) =>
        {
            lock (store.Lock)
            {
                return Api.Ok(LiveMovements(store, osiCompanyId).Select(m => m.Type).Prepend(OsiConnectionType.CheckIn)
                    .Append(OsiConnectionType.RecordedMovement).Distinct().ToList());
            }
        });

        app.MapGet("api/Movements/{osiCompanyId:long}/List", (HttpContext context, long osiCompanyId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                if (user == null)
                {
                    return Api.Fail<List<ViewMovementDto>>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
                }
                var all = store.IsMember(user.Id, osiCompanyId);
                store.ImportUploadedMovements(osiCompanyId);
                return Api.Ok(store.Movements
                    .Where(m => m.MonitoringCompanyId == osiCompanyId && (all || m.ReportingCompanyId == user.ActiveCompanyId))
                    .OrderByDescending(m => m.MovementDateUtc)
                    .Select(m => new ViewMovementDto
                    {
                        Id = m.Id, MovementDateUtc = m.MovementDateUtc, DeletedUtc = m.DeletedUtc,
                        Source = Place(store, m.Movement.SourcePropertyId, m.Movement.SourcePropertyIndustryId),
                        Destination = Place(store, m.Movement.DestinationPropertyId, m.Movement.DestinationPropertyIndustryId),
                        Notes = m.Movement.Notes, CustomerQuestionAnswers = Answers(m.Movement), EditHistory = m.EditHistory
                    }).ToList());
            }
        });

        app.MapPost("api/Movements/ReportMovement", async (HttpContext context) =>
        {
            var dto = await Api.Body<ReportedMovementDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var bad = Check(store, user, dto);
                if (bad != null)
                {
                    return bad;
                }
                var movement = new MovementRecord
                {
                    Id = store.NextId(), MonitoringCompanyId = dto.MonitoringCompanyId, ReportingCompanyId = user.ActiveCompanyId,
                    ReportedByUserId = user.Id, Movement = dto, MovementDateUtc = dto.CreatedUtc ?? DateTime.UtcNow
                };
                store.Movements.Add(movement);
                return Api.Ok(movement.Id);
            }
        });

        app.MapPost("api/Movements/{movementId:long}/Edit", async (HttpContext context, long movementId) =>
        {
            var dto = await Api.Body<ReportedMovementDto>(context.Request);
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var movement = Editable(store, user, movementId);
                if (movement == null)
                {
                    return Api.NotFound<long>();
                }
                var bad = Check(store, user, dto);
                if (bad != null)
                {
                    return bad;
                }
                movement.EditHistory.Add(History(store, movement, user));
                movement.Movement = dto;
                movement.MovementDateUtc = dto.CreatedUtc ?? movement.MovementDateUtc;
                return Api.Ok(movement.Id);
            }
        });

        app.MapPost("api/Movements/{movementId:long}/Delete", (HttpContext context, long movementId) =>
        {
            lock (store.Lock)
            {
                var user = store.FindUser(context.UserId());
                var movement = Editable(store, user, movementId);
                if (movement == null)
                {
                    return Api.NotFound<long>();
                }
                movement.EditHistory.Add(History(store, movement, user));
                movement.DeletedUtc = DateTime.UtcNow;
                return Api.Ok(movement.Id);
            }
        });

        // The dashboard's daily counts for an OSI company.
        app.MapGet("api/Movements/{companyId:long}/DailyCheckInCounts", (HttpContext context, long companyId) => Osi(store, context, companyId, () =>
            Api.Ok(MonitoredVisits(store, companyId).GroupBy(v => v.CheckInUtc.Date).OrderBy(g => g.Key)
                .Select(g => new MonitoredVisitsForDateDto { Date = g.Key, Count = g.Count() }).ToList())));

        app.MapGet("api/Movements/{companyId:long}/DailyCounts", (HttpContext context, long companyId) => Osi(store, context, companyId, () =>
        {
            var visits = MonitoredVisits(store, companyId).Select(v => v.CheckInUtc.Date).ToList();
            var moves = LiveMovements(store, companyId).Select(m => m.MovementDateUtc.Date).ToList();
            return Api.Ok(visits.Concat(moves).Distinct().OrderBy(d => d).Select(d => new ConnectionCountsForDateDto
            {
                Date = d, CheckInConnectionsCount = visits.Count(v => v == d), RecordedMovementsCount = moves.Count(m => m == d),
                Total = visits.Count(v => v == d) + moves.Count(m => m == d)
            }).ToList());
        }));

        app.MapGet("api/Movements/{companyId:long}/DailyQuestionCounts", (HttpContext context, long companyId) => Osi(store, context, companyId, () =>
            Api.Ok(LiveMovements(store, companyId).GroupBy(m => m.MovementDateUtc.Date).OrderBy(g => g.Key)
                .Select(g => new MovementQuestionCountsForDateDto { Date = g.Key, MovementReportCount = (uint)g.Count(), Questions = new List<QuestionDto>() }).ToList())));

        app.MapGet("api/osicompanies/{companyId:long}/properties/counts", (HttpContext context, long companyId) => Osi(store, context, companyId, () =>
        {
            var approved = store.MonitorOpts.Where(o => o.MonitoringCompanyId == companyId && o.Approved).ToList();
            return Api.Ok(approved.Select(o => o.ChangedUtc.Date).Append(DateTime.UtcNow.Date).Distinct().OrderBy(d => d).Select(d => new PropertyCountsForDateDto
            {
                Date = d,
                ApprovedPropertyCount = (uint)store.Kiosks.Count(k => approved.Any(o => o.SharingCompanyId == k.Setup.CompanyId && o.ChangedUtc.Date <= d))
            }).ToList());
        }));

        app.MapPost("api/ConnectionTrace", async (HttpContext context) =>
        {
            var dto = await Api.Body<ConnectionTraceRequestDto>(context.Request);
            lock (store.Lock)
            {
                var userId = context.UserId();
                if (userId == null || dto == null || !store.IsMember(userId.Value, dto.CompanyId))
                {
                    return Api.Fail<ConnectionTraceDto>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
                }
                return Api.Ok(new ConnectionTraceDto { MovementTracingSteps = Trace(store, dto) });
            }
        });
    }

    /// <summary>
    /// Follows recorded movements forward from the properties of interest, within the time window and the chosen
    /// types, each step reached from one before it within the maximum duration.
    /// </summary>
    private static List<MovementTracingStepDto> Trace(Store store, ConnectionTraceRequestDto dto)
    {
        var steps = new List<MovementTracingStepDto>();
        var reached = (dto.PropertiesOfInterest ?? new List<MovementPropertyIdDto>())
            .Select(p => (Key: Key(p.BrirobexId, p.IndustryId), Time: dto.MinTimeUtc, Step: 0)).ToList();
        foreach (var m in LiveMovements(store, dto.CompanyId).Where(m => m.MovementDateUtc >= dto.MinTimeUtc && m.MovementDateUtc <= dto.MaxTimeUtc &&
                     (dto.MovementTypes == null || dto.MovementTypes.Count == 0 || dto.MovementTypes.Contains(m.Type))).OrderBy(m => m.MovementDateUtc).ToList())
        {
            var source = Key(m.Movement.SourcePropertyId, m.Movement.SourcePropertyIndustryId);
            var from = reached.Where(r => r.Key == source && m.MovementDateUtc >= r.Time && (r.Step == 0 || dto.MaxDuration <= TimeSpan.Zero || m.MovementDateUtc - r.Time <= dto.MaxDuration))
                .OrderBy(r => r.Step).Select(r => (int?)r.Step).FirstOrDefault();
            if (from == null)
            {
                continue;
            }
            steps.Add(new MovementTracingStepDto
            {
                MovementId = m.Id, ObfuscatedUserId = InsecureIdObfuscator.Obfuscate(m.ReportedByUserId), DateTimeUtc = m.MovementDateUtc, MovementType = m.Type,
                SourceProperty = new MovementPropertyIdDto { BrirobexId = m.Movement.SourcePropertyId, IndustryId = m.Movement.SourcePropertyIndustryId },
                DestinationProperty = new MovementPropertyIdDto { BrirobexId = m.Movement.DestinationPropertyId, IndustryId = m.Movement.DestinationPropertyIndustryId },
                Tags = Answers(m.Movement), Notes = m.Movement.Notes, ForwardStep = from + 1
            });
            reached.Add((Key(m.Movement.DestinationPropertyId, m.Movement.DestinationPropertyIndustryId), m.MovementDateUtc, from.Value + 1));
        }
        return steps;
    }

    private static string Key(long? id, string industryId) => id?.ToString() ?? $"i:{industryId?.Trim().ToUpperInvariant()}";

    private static IResult Osi(Store store, HttpContext context, long companyId, Func<IResult> answer)
    {
        lock (store.Lock)
        {
            var userId = context.UserId();
            if (userId == null || store.FindCompany(companyId)?.IsOsiCompany != true || !store.IsMember(userId.Value, companyId))
            {
                return Api.Fail<object>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
            }
            return answer();
        }
    }

    private static bool Member(Store store, HttpContext context, long companyId) =>
        context.UserId() is long userId && store.IsMember(userId, companyId);

    /// <summary>Kiosk check-ins at the properties of companies that approved sharing with the OSI company.</summary>
    private static IEnumerable<VisitRecord> MonitoredVisits(Store store, long osiCompanyId) =>
        store.Visits.Where(v => store.FindProperty(v.PropertyId) is { } p && store.IsSharingApproved(p.OwningCompanyId, osiCompanyId));

    private static IEnumerable<MovementRecord> LiveMovements(Store store, long osiCompanyId)
    {
        store.ImportUploadedMovements(osiCompanyId);
        return store.Movements.Where(m => m.MonitoringCompanyId == osiCompanyId && m.DeletedUtc == null);
    }

    /// <summary>A movement can be reported only to an OSI company the reporter's company shares with, between two places.</summary>
    private static IResult Check(Store store, UserRecord user, ReportedMovementDto dto)
    {
        if (user == null)
        {
            return Api.Fail<long>(StatusCodes.Status401Unauthorized, ErrorCode.Unauthorized);
        }
        if (dto == null || store.FindCompany(dto.MonitoringCompanyId)?.IsOsiCompany != true ||
            !(store.IsMember(user.Id, dto.MonitoringCompanyId) || (user.ActiveCompanyId is long active && store.IsSharingApproved(active, dto.MonitoringCompanyId))))
        {
            return Api.Fail<long>(StatusCodes.Status403Forbidden, ErrorCode.Forbidden);
        }
        if ((dto.SourcePropertyId == null && string.IsNullOrWhiteSpace(dto.SourcePropertyIndustryId)) ||
            (dto.DestinationPropertyId == null && string.IsNullOrWhiteSpace(dto.DestinationPropertyIndustryId)))
        {
            return Api.BadRequest<long>(ErrorCode.PleaseSelectAnOption);
        }
        return null;
    }

    private static MovementRecord Editable(Store store, UserRecord user, long movementId) =>
        user == null ? null : store.Movements.FirstOrDefault(m => m.Id == movementId && m.DeletedUtc == null &&
            (m.ReportedByUserId == user.Id || store.IsCompanyAdmin(user.Id, m.MonitoringCompanyId) ||
             (m.ReportingCompanyId is long c && store.IsCompanyAdmin(user.Id, c))));

    private static ViewMovementEditHistoryDto History(Store store, MovementRecord m, UserRecord user) => new()
    {
        MovementDateUtc = m.MovementDateUtc, DeletedUtc = m.DeletedUtc,
        Source = Place(store, m.Movement.SourcePropertyId, m.Movement.SourcePropertyIndustryId),
        Destination = Place(store, m.Movement.DestinationPropertyId, m.Movement.DestinationPropertyIndustryId),
        CustomerQuestionAnswers = Answers(m.Movement), EditedBy = $"{user.FirstName} {user.LastName}".Trim(), EditedTimeUtc = DateTime.UtcNow
    };

    /// <summary>A place of a movement: a property kept here is named by it, else only its industry id is known.</summary>
    private static MovementPropertyDto Place(Store store, long? propertyId, string industryId)
    {
        var property = store.FindProperty(propertyId);
        return new MovementPropertyDto
        {
            Property = propertyId == null ? null : new PropertyTextDto { Id = propertyId.Value, Name = property?.Name, Address = property?.Address, TimeZone = property?.TimeZone },
            IndustryId = industryId ?? property?.IndustryId
        };
    }

    /// <summary>A multi-choice answer comes as a JSON array of the chosen options, a single-choice answer as the option itself.</summary>
    private static Dictionary<string, List<string>> Answers(ReportedMovementDto dto) =>
        (dto.Tags ?? new Dictionary<string, string>()).ToDictionary(t => t.Key, t => t.Value?.TrimStart().StartsWith('[') == true
            ? JsonConvert.DeserializeObject<List<string>>(t.Value) : new List<string> { t.Value });

    private static AppOsiDetailsDto AppDetails(CompanyRecord company) => new() { CompanyName = company.Name };

    /// <summary>The OSI company's details for the app (and kiosk): as system maintenance set them, else its name.</summary>
    internal static AppOsiDetailsDto AppDetails(Store store, CompanyRecord company) =>
        store.OsiDetails.GetValueOrDefault(company.Id)?.AppOsiDetailsDto ?? AppDetails(company);

    /// <summary>The questions of the OSI company's movement form.</summary>
    internal static List<GetFormTemplateQuestionDto> TemplateQuestions(Store store, long osiCompanyId) =>
        (store.OsiFormTemplates.GetValueOrDefault(osiCompanyId) ?? new List<FormTemplateQuestionDto>()).Select(q => new GetFormTemplateQuestionDto
        {
            Title = q.Title, Tag = q.Tag, QuestionType = q.QuestionType, IsShownInGraphs = q.IsShownInGraphs, Options = q.Options?.ToList() ?? new List<string>()
        }).ToList();
}
