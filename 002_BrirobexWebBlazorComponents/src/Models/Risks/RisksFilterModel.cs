using MudBlazor;
using BriroBex.Portable.Common.Enums.Risks;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Models.Risks;

/// <summary>
/// Model for capturing filter options applied to a filtered list of Risks.
/// </summary>
public class RisksFilterModel
{
    /// <summary>
    /// Search text to filter by. 
    /// </summary>
    public string? SearchText { get; set; }

    /// <summary>
    /// Whether the are active search filters
    /// </summary>
    public bool IsActive => !string.IsNullOrWhiteSpace(SearchText)
            || DateRange.Start.HasValue
            || DateRange.End.HasValue
            || SeverityRatings.Count > 0 
            || Statuses.Count > 0
            || PropertyIds.Count > 0;
    /// <summary>
    /// Filter by date risks reported.
    /// </summary>
    public DateRange DateRange { get; set; } = new DateRange();

    /// <summary>
    /// Filter by risk severity.
    /// </summary>
    public List<RiskSeverity> SeverityRatings { get; set; } = [];

    /// <summary>
    /// Filter by risk status.
    /// </summary>
    public List<RiskDisplayStatusEnum> Statuses { get; set; } = [];

    /// <summary>
    /// Ids of properties to filter by.
    /// </summary>
    public List<long> PropertyIds { get; set; } = [];
}
