// Stand-in back end: risks of a property and the company's risk register: create, list with filters and pages,
// open, edit, change status, copy to other properties, delete.
using System;
using System.Collections.Generic;
using System.Linq;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Portable.Dtos.Enums.Risk;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Risk.CompanyRisks;
using Portable.Dtos.Risk.RiskTemplates;
using Portable.Dtos.User;

namespace ApiServer.Endpoints;

public static class RiskEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("api/properties/{propertyId:long}/risks", async (HttpContext context, long propertyId) =>
        {
            var dto = await Api.Body<RiskCreateDto>(context.Request);
            return PropertyEndpoints.WithProperty<RiskDto>(store, context, propertyId, (_, property) => Create(store, property, dto));
        });

        app.MapPost("api/companies/{companyId:long}/properties/{propertyId:long}/risks", async (HttpContext context, long companyId, long propertyId) =>
        {
            var dto = await Api.Body<RiskCreateDto>(context.Request);
            return PropertyEndpoints.WithProperty<RiskDto>(store, context, propertyId, (_, property) => Create(store, property, dto));
        });

        app.MapGet("api/properties/{propertyId:long}/risks", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<PaginatedRisksDto>(store, context, propertyId, (_, _) =>
            {
                // The client sends an empty take for all, and one status pair per state.
                var query = context.Request.Query;
                var skip = int.TryParse(query["skip"], out var s) ? s : 0;
                int? take = int.TryParse(query["take"], out var t) ? t : null;
                var status = query["status"].Select(v => Enum.Parse<RiskMitigationState>(v)).ToArray();
                var risks = Live(store).Where(r => r.PropertyId == propertyId && (status.Length == 0 || status.Contains(r.Risk.MitigationState)))
                    .OrderByDescending(r => r.Risk.CreatedUtc).ToList();
                return Api.Ok(new PaginatedRisksDto { RiskCount = risks.Count, Risks = risks.Skip(skip).Take(take ?? int.MaxValue).Select(r => r.Risk).ToList() });
            }));

        app.MapGet("api/risks/templates", () => Api.Ok(new RiskTemplatesDto { TemplatesForPropertyTypes = new List<RiskTemplatesForPropertyTypeDto>() }));

        app.MapGet("api/risks/{riskId:long}", (HttpContext context, long riskId) => WithRisk<RiskDto>(store, context, riskId, risk =>
        {
            risk.IsNew = false;
            return Api.Ok(risk.Risk);
        }));

        app.MapPost("api/risks/{riskId:long}", async (HttpContext context, long riskId) =>
        {
            var dto = await Api.Body<RiskUpdateDto>(context.Request);
            return WithRisk<RiskDto>(store, context, riskId, risk =>
            {
                if (string.IsNullOrWhiteSpace(dto?.Title))
                {
                    return Api.BadRequest<RiskDto>(ErrorCode.PleaseSelectAnOption);
                }
                var saved = risk.Risk;
                saved.Title = dto.Title.Trim();
                saved.Description = dto.Description;
                saved.RiskType = dto.RiskType;
                saved.Likelihood = dto.Likelihood;
                saved.PotentialHarm = dto.PotentialHarm;
                saved.MitigationState = dto.MitigationState;
                saved.Location = dto.Location;
                saved.AutoEliminationDateTimeUtc = dto.AutoEliminationDateTimeUtc;
                saved.ManagementActions = dto.ManagementActions;
                saved.LastModifiedUtc = DateTime.UtcNow;
                saved.LastModifiedInPropertyTime = saved.LastModifiedUtc;
                return Api.Ok(saved);
            });
        });

        app.MapPost("api/risks/{riskId:long}/status", async (HttpContext context, long riskId) =>
        {
            var dto = await Api.Body<RiskUpdateStatusDto>(context.Request);
            return WithRisk<bool>(store, context, riskId, risk =>
            {
                risk.Risk.MitigationState = dto?.State ?? risk.Risk.MitigationState;
                risk.Risk.LastModifiedUtc = DateTime.UtcNow;
                return Api.Ok(true);
            });
        });

        app.MapDelete("api/risks/{riskId:long}", (HttpContext context, long riskId) => WithRisk<bool>(store, context, riskId, risk =>
        {
            risk.IsDeleted = true;
            return Api.Ok(true);
        }));

        app.MapPost("api/properties/{propertyId:long}/risks/{riskId:long}/copy", async (HttpContext context, long propertyId, long riskId) =>
        {
            var ids = await Api.Body<List<long>>(context.Request) ?? new List<long>();
            return WithRisk<bool>(store, context, riskId, (user, risk) =>
            {
                foreach (var target in ids.Select(id => store.FindProperty(id)).Where(p => store.CanManageProperty(user.Id, p)).ToList())
                {
                    var source = risk.Risk;
                    Create(store, target, new RiskCreateDto
                    {
                        Title = source.Title, Description = source.Description, RiskType = source.RiskType, Likelihood = source.Likelihood,
                        PotentialHarm = source.PotentialHarm, MitigationState = source.MitigationState, Location = source.Location,
                        AutoEliminationDateTimeUtc = source.AutoEliminationDateTimeUtc, ManagementActions = source.ManagementActions
                    });
                }
                return Api.Ok(true);
            });
        });

        app.MapGet("api/companies/{companyId:long}/risks/properties", (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<PropertyNameAndConnectionListDto>(store, context, companyId, _ => Api.Ok(new PropertyNameAndConnectionListDto
            {
                PropertyNamesAndConnections = store.CompanyProperties(companyId).OrderBy(p => p.Name).Select(p => new PropertyNameAndConnectionDto
                {
                    Id = p.Id, Name = p.Name,
                    CompanyFarmConnectionType = p.OwningCompanyId == companyId ? CompanyFarmConnectionType.Owner : CompanyFarmConnectionType.Linked
                }).ToList()
            })));

        app.MapGet("api/companies/{companyId:long}/risks/copy-properties", (HttpContext context, long companyId) =>
            PropertyEndpoints.WithCompany<List<PropertyTextDto>>(store, context, companyId, _ =>
                Api.Ok(store.CompanyProperties(companyId).OrderBy(p => p.Name).Select(p => PropertyEndpoints.Text(store, p)).ToList())));

        app.MapPost("api/companies/{companyId:long}/risks/summary", async (HttpContext context, long companyId) =>
        {
            var filter = await Api.Body<RisksFilterDto>(context.Request) ?? new RisksFilterDto();
            return PropertyEndpoints.WithCompany<PaginatedRiskSummaryListDto>(store, context, companyId, _ =>
            {
                var propertyIds = store.CompanyProperties(companyId).Select(p => p.Id).ToHashSet();
                var all = Live(store).Where(r => propertyIds.Contains(r.PropertyId)).Select(r => Summary(store, r))
                    .Concat(store.RiskReports.Where(r => propertyIds.Contains(r.PropertyId) && r.Report.Status == RiskReportStatus.AwaitingResponse).Select(r => RecordSummary(store, r))).ToList();
                var matching = all.Where(s =>
                    (string.IsNullOrWhiteSpace(filter.SearchText) || s.Title.Contains(filter.SearchText.Trim(), StringComparison.OrdinalIgnoreCase) || (s.PropertyName ?? "").Contains(filter.SearchText.Trim(), StringComparison.OrdinalIgnoreCase)) &&
                    (filter.MinRecordedUtc == null || s.DateReportedUtc >= filter.MinRecordedUtc) &&
                    (filter.MaxRecordedUtc == null || s.DateReportedUtc <= filter.MaxRecordedUtc) &&
                    (filter.SeverityRatings == null || filter.SeverityRatings.Count == 0 || filter.SeverityRatings.Contains(s.Severity)) &&
                    (filter.PropertyIds == null || filter.PropertyIds.Count == 0 || filter.PropertyIds.Contains(s.PropertyId))).ToList();
                var counts = new RiskCountPerStatusDto
                {
                    RiskRecordsCount = matching.Count(s => s.IsRiskRecord),
                    // Every state is answered, with zero where none match, since the page indexes them directly.
                    RiskCountPerMitigationState = Enum.GetValues<RiskMitigationState>().Distinct().ToDictionary(state => state, state => matching.Count(s => !s.IsRiskRecord && s.Status == state))
                };
                // No status picked shows everything; otherwise the picked states, and the reported risk records when Pending is picked.
                var noStates = filter.States == null || filter.States.Count == 0;
                var shown = matching.Where(s => s.IsRiskRecord
                    ? noStates || filter.ShouldIncludeRiskRecords
                    : noStates ? !filter.ShouldIncludeRiskRecords : filter.States.Contains(s.Status));
                shown = Sort(shown, filter.SortColumn, filter.SortDescending).ToList();
                return Api.Ok(new PaginatedRiskSummaryListDto
                {
                    Total = shown.Count(),
                    Items = shown.Skip((int)filter.Skip).Take((int)(filter.Take ?? int.MaxValue)).ToList(),
                    RiskCountPerStatusDto = counts
                });
            });
        });

        app.MapPost("api/companies/{companyId:long}/risks/dismissed", async (HttpContext context, long companyId) =>
        {
            var filter = await Api.Body<DismissedRisksFilterDto>(context.Request) ?? new DismissedRisksFilterDto();
            return PropertyEndpoints.WithCompany<PaginatedDismissedRiskSummaryListDto>(store, context, companyId, _ =>
            {
                var propertyIds = store.CompanyProperties(companyId).Select(p => p.Id).ToHashSet();
                var dismissed = store.RiskReports.Where(r => propertyIds.Contains(r.PropertyId) && r.Report.Status == RiskReportStatus.Dismissed)
                    .Select(r => new DismissedRiskSummaryDto
                    {
                        Id = r.Id, Title = r.Report.Title, Type = r.Report.RiskType, DateReportedUtc = r.ReportedUtc, PropertyId = r.PropertyId,
                        PropertyName = store.FindProperty(r.PropertyId)?.Name, DismissedOnUtc = r.Report.LastModifiedUtc,
                        DismissReason = r.Report.DiscardReason, DismissedBy = r.DismissedBy
                    }).OrderByDescending(d => d.DismissedOnUtc).ToList();
                return Api.Ok(new PaginatedDismissedRiskSummaryListDto
                {
                    Total = dismissed.Count,
                    Items = dismissed.Skip(filter.Skip).Take(filter.Take > 0 ? filter.Take : int.MaxValue).ToList()
                });
            });
        });

        app.MapGet("api/properties/{propertyId:long}/risk-reports", (HttpContext context, long propertyId) =>
            PropertyEndpoints.WithProperty<PaginatedRiskReportsDto>(store, context, propertyId, (_, _) =>
            {
                // The client sends an empty take for all.
                var query = context.Request.Query;
                int? skip = int.TryParse(query["skip"], out var s) ? s : null;
                int? take = int.TryParse(query["take"], out var t) ? t : null;
                RiskReportStatus? status = Enum.TryParse<RiskReportStatus>(query["status"], out var parsed) ? parsed : null;
                var reports = store.RiskReports.Where(r => r.PropertyId == propertyId && (status == null || r.Report.Status == status))
                    .OrderByDescending(r => r.Report.LastModifiedUtc).ToList();
                return Api.Ok(new PaginatedRiskReportsDto
                {
                    RiskReportCount = reports.Count,
                    RiskReports = reports.Skip(skip ?? 0).Take(take ?? int.MaxValue).Select(r => r.Report).ToList()
                });
            }));

        app.MapGet("api/properties/{propertyId:long}/risk-reports/{reportId:long}", (HttpContext context, long propertyId, long reportId) =>
            WithReport<RiskReportDto>(store, context, propertyId, reportId, (_, report) => Api.Ok(report.Report)));

        app.MapPost("api/properties/{propertyId:long}/risk-reports/{reportId:long}/dismiss", async (HttpContext context, long propertyId, long reportId) =>
        {
            var dto = await Api.Body<DismissRiskReportDto>(context.Request);
            return WithReport<bool>(store, context, propertyId, reportId, (user, report) =>
            {
                if (report.Report.Status == RiskReportStatus.Dismissed)
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                report.Report.Status = RiskReportStatus.Dismissed;
                report.Report.DiscardReason = dto?.Reason;
                report.Report.DismissedBy = $"{user.FirstName} {user.LastName}".Trim();
                report.DismissedBy = new BasicUserProfileDto { UserId = user.Id, FirstName = user.FirstName, LastName = user.LastName };
                report.Report.LastModifiedUtc = report.Report.LastModifiedInPropertyTime = DateTime.UtcNow;
                return Api.Ok(true);
            });
        });

        app.MapPost("api/properties/{propertyId:long}/risk-reports/{reportId:long}/restore", (HttpContext context, long propertyId, long reportId) =>
            WithReport<bool>(store, context, propertyId, reportId, (_, report) =>
            {
                if (report.Report.Status != RiskReportStatus.Dismissed)
                {
                    return Api.BadRequest<bool>(ErrorCode.PleaseSelectAnOption);
                }
                report.Report.Status = RiskReportStatus.AwaitingResponse;
                report.Report.DiscardReason = null;
                report.Report.DismissedBy = null;
                report.DismissedBy = null;
                report.Report.LastModifiedUtc = report.Report.LastModifiedInPropertyTime = DateTime.UtcNow;
                return Api.Ok(true);
            }));

        app.MapPost("api/properties/{propertyId:long}/risk-reports/{reportId:long}/accept", (HttpContext context, long propertyId, long reportId) =>
            WithReport<RiskDto>(store, context, propertyId, reportId, (_, report) =>
            {
                store.RiskReports.Remove(report);
                return Create(store, store.FindProperty(propertyId), new RiskCreateDto
                {
                    Title = report.Report.Title, Description = report.Report.Description, RiskType = report.Report.RiskType,
                    Location = report.Report.Location, MitigationState = RiskMitigationState.Unmitigated
                });
            }));
    }

    private static IResult WithReport<T>(Store store, HttpContext context, long propertyId, long reportId, Func<UserRecord, RiskReportRecord, IResult> handler) =>
        PropertyEndpoints.WithProperty<T>(store, context, propertyId, (user, _) =>
        {
            var report = store.RiskReports.FirstOrDefault(r => r.Id == reportId && r.PropertyId == propertyId);
            return report == null ? Api.NotFound<T>() : handler(user, report);
        });

    private static RiskSummaryDto RecordSummary(Store store, RiskReportRecord record) => new()
    {
        Id = record.Id,
        Title = record.Report.Title,
        Type = record.Report.RiskType,
        IsRiskRecord = true,
        DateReportedUtc = record.ReportedUtc,
        PropertyId = record.PropertyId,
        PropertyName = store.FindProperty(record.PropertyId)?.Name,
    };

    internal static IEnumerable<RiskRecord> Live(Store store) =>
        store.Risks.Where(r => !r.IsDeleted && store.FindProperty(r.PropertyId) != null);

    private static IResult Create(Store store, PropertyRecord property, RiskCreateDto dto)
    {
        if (string.IsNullOrWhiteSpace(dto?.Title))
        {
            return Api.BadRequest<RiskDto>(ErrorCode.PleaseSelectAnOption);
        }
        var now = DateTime.UtcNow;
        var risk = new RiskDto
        {
            Id = store.NextId(), PropertyId = property.Id, Title = dto.Title.Trim(), Description = dto.Description, RiskType = dto.RiskType,
            Likelihood = dto.Likelihood, PotentialHarm = dto.PotentialHarm, MitigationState = dto.MitigationState, Location = dto.Location,
            AutoEliminationDateTimeUtc = dto.AutoEliminationDateTimeUtc, ManagementActions = dto.ManagementActions,
            CreatedUtc = now, LastModifiedUtc = now, LastModifiedInPropertyTime = now,
            // Uploaded images and files are not kept by this stand-in.
            Images = new List<Portable.Dtos.Images.ImageDto>(), Files = new List<Portable.Dtos.FileInfoDto>()
        };
        store.Risks.Add(new RiskRecord { Id = risk.Id, PropertyId = property.Id, Risk = risk });
        return Api.Ok(risk);
    }

    private static IResult WithRisk<T>(Store store, HttpContext context, long riskId, Func<RiskRecord, IResult> handler) =>
        WithRisk<T>(store, context, riskId, (_, risk) => handler(risk));

    private static IResult WithRisk<T>(Store store, HttpContext context, long riskId, Func<UserRecord, RiskRecord, IResult> handler)
    {
        long propertyId;
        lock (store.Lock)
        {
            var risk = store.Risks.FirstOrDefault(r => r.Id == riskId && !r.IsDeleted);
            if (risk == null)
            {
                return Api.NotFound<T>();
            }
            propertyId = risk.PropertyId;
        }
        return PropertyEndpoints.WithProperty<T>(store, context, propertyId, (user, _) => handler(user, store.Risks.First(r => r.Id == riskId)));
    }

    private static RiskSummaryDto Summary(Store store, RiskRecord record) => new()
    {
        Id = record.Id,
        Title = record.Risk.Title,
        Type = record.Risk.RiskType,
        Severity = RiskSeverityUtils.CalculateSeverity(record.Risk.Likelihood, record.Risk.PotentialHarm),
        Status = record.Risk.MitigationState,
        DateReportedUtc = record.Risk.CreatedUtc,
        PropertyId = record.PropertyId,
        PropertyName = store.FindProperty(record.PropertyId)?.Name,
    };

    private static IEnumerable<RiskSummaryDto> Sort(IEnumerable<RiskSummaryDto> risks, RisksSortColumn column, bool descending)
    {
        Func<RiskSummaryDto, object> key = column switch
        {
            RisksSortColumn.Title => r => r.Title,
            RisksSortColumn.DateReported => r => r.DateReportedUtc,
            RisksSortColumn.Severity => r => r.Severity,
            RisksSortColumn.Property => r => r.PropertyName,
            RisksSortColumn.Status => r => r.Status,
            _ => r => r.Id
        };
        return descending ? risks.OrderByDescending(key) : risks.OrderBy(key);
    }
}
