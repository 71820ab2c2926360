using Brirobex.WebBlazor.Components.Enums;
using BriroBex.Portable.Common.DataEnums.Risks;
using BriroBex.Portable.Common.Enums.Risks;

namespace Brirobex.WebBlazor.Components.Models.Risks;

/// <summary>
/// Summary of a risk
/// </summary>
public class RiskSummaryModel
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
    /// The severity rating of the risk
    /// </summary>
    public RiskSeverity Severity { get; set; }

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
    /// Whether this is a risk record
    /// </summary>
    public bool IsRiskRecord { get; set; }

    /// <summary>
    /// The status of the risk
    /// </summary>
    public RiskDisplayStatusEnum Status { get; set; }
}
