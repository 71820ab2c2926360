using BriroBex.Portable.Common.Interfaces;

namespace Brirobex.WebBlazor.Components.Models.Risks;

/// <summary>
/// Used as a simple container for a list of risk summaries
/// </summary>
public class PaginatedRiskSummaryListModel : IBatch<RiskSummaryModel>
{
    /// <summary>
    /// Holds only the current page of risks; Total counts every risk that matches, so Total can
    /// exceed Items.Count.
    /// </summary>
    public List<RiskSummaryModel> Items { get; set; } = null!;
    public int Total { get; set; }
}
