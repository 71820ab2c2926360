using Brirobex.WebBlazor.Components.Models.Properties;
using BriroBex.Portable.Common.DataEnums.Risks;

namespace Brirobex.WebBlazor.Components.Models.Risks;

/// <summary>
/// Summary of a risk
/// </summary>
public class DismissedRiskSummaryModel
{
    /// <summary>
    /// The Id of the risk
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// The title of the risk
    /// </summary>
    public string? Title { get; set; }

    /// <summary>
    /// The reported risk type(eg. previous incident or potential risk)
    /// </summary>
    public RiskType Type { get; set; }

    /// <summary>
    /// The date the risk was reported
    /// </summary>
    public DateTime? DateReportedUtc { get; set; }

    /// <summary>
    /// The Id of the property the risk is associated to
    /// </summary>
    public long PropertyId { get; set; }

    /// <summary>
    /// The name of the property the risk is associated to
    /// </summary>
    public string? PropertyName { get; set; }

    /// <summary>
    /// When the risk was dismissed
    /// </summary>
    public DateTime DismissedOnUtc { get; set; }

    /// <summary>
    /// Reason for dismissal
    /// </summary>
    public string? DismissReason { get; set; }

    /// <summary>
    /// User details that made the dismissal
    /// </summary>
    public BasicUserProfileModel? DismissedBy { get; set; }
}
