/*
 * Holds the criteria for filtering an incident list. Any reports whether at least one criterion is
 * set, and Clear resets them all.
 */
using MudBlazor;
using BriroBex.Portable.Common.Enums.Incidents;

namespace Brirobex.WebBlazor.Components.Models.Incidents;

public class IncidentsFilterModel
{
    public string SearchText { get; set; } = string.Empty;

    public DateRange ReportedDateRange { get; set; } = new();
    public List<IncidentStatus> Statuses { get; set; } = new();
    public List<IncidentType> IncidentTypes { get; set; } = new();
    public List<string> PropertyNames { get; set; } = new();

    /// <summary>
    /// A search that holds only whitespace counts as unset. Setting just one end of the date range
    /// is enough to make Any true.
    /// </summary>
    public bool Any => !string.IsNullOrWhiteSpace(SearchText)
                       || ReportedDateRange.Start.HasValue
                       || ReportedDateRange.End.HasValue
                       || Statuses.Count > 0
                       || IncidentTypes.Count > 0
                       || PropertyNames.Count > 0;

    /// <summary>
    /// New instances replace the old ones, so any list already handed out keeps its contents.
    /// </summary>
    public void Clear()
    {
        SearchText = string.Empty;
        ReportedDateRange = new DateRange();
        Statuses = new List<IncidentStatus>();
        IncidentTypes = new List<IncidentType>();
        PropertyNames = new List<string>();
    }
}
