/*
 * Groups a suggested property DTO with company display details and a flag that controls whether
 * the industry identifier field is shown.
 */
using Portable.Dtos.MonitoredProperties;

namespace Brirobex.WebBlazor.Components.Models.Properties;

public class SuggestedPropertyModel
{
    public SuggestedPropertyDto? Dto { get; set; }
    public string? CompanyName { get; set; }
    public string? CompanyLogoUri { get; set; }
    public string? CompanyIndustryIdName { get; set; }
    public bool ShowIndustryIdField { get; set; }
    public string? AdminPropertyName { get; set; }
}
