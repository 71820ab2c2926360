/*
 * Holds a user's state in a kiosk session: contact details, last induction and check-in times,
 * flags for what was viewed in the current session, and job lists with a selected job. It also
 * holds question answers, comments, a count of other visitors, and monitoring companies split into
 * submitted and remaining. Every list starts empty, and SelectedJob stays null until it is set.
 */
using Brirobex.WebBlazor.Components.Models.Kiosk;
using Portable.Dtos;
using Portable.Dtos.Kiosk;

namespace Brirobex.WebBlazor.Components.Models.Users;

public class KioskUserModel
{
    public long Id { get; set; }
    public string? EmailAddress { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Name { get; set; }
    public DateTime? LastInductionUtc { get; set; }
    public DateTime? LastCheckInUtc { get; set; }
    public bool HasViewedUnreadRisksInCurrentSession { get; set; }
    public bool HasViewedRulesInCurrentSession { get; set; }
    public List<JobDto> ActiveCompanyJobs { get; set; } = new List<JobDto>();
    public List<JobDto> RecentJobs { get; set; } = new List<JobDto>();
    public JobDto? SelectedJob { get; set; }
    public List<QuestionAnswerModel> QuestionAnswers { get; set; } = new List<QuestionAnswerModel>();
    public string? Comments { get; set; }
    public int NumOfOtherVisitors { get; set; }
    public List<KioskMonitoringCompanyDto> MonitoringCompaniesSubmitted { get; set; } = new List<KioskMonitoringCompanyDto>();
    public List<KioskMonitoringCompanyDto> MonitoringCompaniesRemainingToCheck { get; set; } = new List<KioskMonitoringCompanyDto>();

}
