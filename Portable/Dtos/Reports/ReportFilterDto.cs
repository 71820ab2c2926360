/*
 * Describes a report request: report types, a date range given in both UTC and local time, chosen
 * properties and teams, export file types, an optional company, review levels for risks and
 * incidents, and whether to include photos.
 */
using System;
using System.Collections.Generic;
using BriroBex.Portable.Common.Enums;

namespace Portable.Dtos.Reports;

public class ReportFilterDto
{
    public IEnumerable<ReportType> ReportType { get; set; }
    public DateTime DateFromUtc { get; set; }
    public DateTime DateToUtc { get; set; }
    public DateTime DateFromLocal { get; set; }
    public DateTime DateToLocal { get; set; }
    public IEnumerable<long> SelectedPropertyIds { get; set; }
    public IEnumerable<long> SelectedTeamIds { get; set; }
    public IEnumerable<ExportFileType> ExportFileTypes { get; set; }
    public long? CompanyId { get; set; }
    public bool IsFromFeaturePage { get; set; }
    public ReviewedLevel RiskReviewedLevel { get; set; }
    public ReviewedLevel IncidentReviewedLevel { get; set; }
    public bool IncludePhotos { get; set; }
}
