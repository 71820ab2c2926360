/*
 * Holds what a kiosk shows for one property, along with the property id, the auth code and the
 * time the content last changed. The content covers branding, flags, the QR code, check-in
 * questions, risks, rules, boundary, contact, jobs, hosts and locations of interest. Every member
 * except MonitoringCompanies is nullable or a value type.
 */
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Portable.Dtos;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Kiosk;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;
using Portable.Dtos.Users;

namespace Brirobex.WebBlazor.Components.Models.Kiosk;

public class KioskContent
{
    public string? PropertyId { get; set; }
    public string? AuthCode { get; set; }
    public DateTime PropertyContentLastChangedUtc { get; set; }

    public string? PropertyName { get; set; }
    public string? CompanyLogo { get; set; }
    public string? CompanyName { get; set; }
    public KioskStateFlowDto? Flags { get; set; }

    public string? QrCode { get; set; }
    /// <summary>
    /// Whether the QR code is shown is set separately from QrCode, so a code can be held without
    /// being displayed.
    /// </summary>
    public bool ShowQrCode { get; set; }
    public List<CheckInQuestionDto>? CheckInQuestions { get; set; }
    public List<RiskDto>? RiskDtos { get; set; }
    public PropertyRulesDto? Rules { get; set; }
    public PropertyLocationDto? Boundary { get; set; }
    public ContactDto? Contact { get; set; }
    public List<JobDto>? PropertyJobs { get; set; }
    public List<KeyValuePair<long, string>>? PropertyHosts { get; set; }
    public List<LocationOfInterestModel>? LocationsOfInterest { get; set; }
    /// <summary>
    /// This is the only list that starts out empty instead of null.
    /// </summary>
    public List<KioskMonitoringCompanyDto> MonitoringCompanies { get; set; } = new();
}
