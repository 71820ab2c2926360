/*
 * Bundles the app details, form questions and jobs for one monitoring company at a kiosk.
 */
using System.Collections.Generic;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;

namespace Portable.Dtos.Kiosk;

public class KioskMonitoringCompanyDto
{
    public long CompanyId { get; set; }
    public AppOsiDetailsDto OsiDetails { get; set; }
    public List<GetFormTemplateQuestionDto> Questions { get; set; }
    public List<JobDto> OsiJobs { get; set; }
}
