/*
 * The whole company dashboard: company name, admin emails, one MetricGroupDto per card, check-in
 * groups with extra fields, incident breakdowns and unmanaged risks. No list or group has an
 * initializer, so each starts null until it is filled.
 */
using System.Collections.Generic;

namespace Portable.Dtos.CompanyDashboard;

public class CompanyDashboardDto
{
    public string CompanyName { get; set; }
    public List<string> AdminEmails { get; set; }
    public MetricGroupDto Properties { get; set; }
    public MetricGroupDto Teams { get; set; }
    public MetricGroupDto Risks { get; set; }
    public MetricGroupDto Blocks { get; set; }
    public MetricGroupDto Tasks { get; set; }
    public CheckInQuestionsMetricGroupDto CheckInQuestions { get; set; }
    public CheckInsMetricGroupDto CheckIns { get; set; }
    /// <summary>
    /// A long, while the per-property and per-type incident counts are ints.
    /// </summary>
    public long TotalIncidents { get; set; }
    public List<IncidentStatDto> Incidents { get; set; }
    public List<IncidentTypeStatDto> IncidentTypes { get; set; }
    public UnmanagedRisksDto UnmanagedRisks { get; set; }
}
