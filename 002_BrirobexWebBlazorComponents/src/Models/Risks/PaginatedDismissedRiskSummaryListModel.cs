using Brirobex.WebBlazor.Components.Models.Tasks;
using BriroBex.Portable.Common.Interfaces;

namespace Brirobex.WebBlazor.Components.Models.Risks;

/// <summary>
/// Used as a simple container for a list of risk summaries
/// </summary>
public class PaginatedDismissedRiskSummaryListModel : IBatch<DismissedRiskSummaryModel>
{
    /// <summary>
    /// Risks in the current batch.
    /// </summary>
    public List<DismissedRiskSummaryModel> Items { get; set; } = null!;
    
    /// <summary>
    /// Count of total items matching the criteria.
    /// </summary>
    public int Total { get; set; }
}
