namespace Brirobex.WebBlazor.Components.Models.Risks;
/// <summary>
/// Used for copying risks from one property to another
/// </summary>
public class RiskCopyModel
{
    /// <summary>
    /// Property containing risk to copy
    /// </summary>
    public RiskSummaryModel Risk { get; set; } = null!;

    /// <summary>
    /// Properties to copy risk to
    /// </summary>
    public List<long> PropertIdsToCopyTo { get; set; } = null!;

}
