/*
 * Shows one risk linked to an incident and builds a link to that risk's page only when both
 * PropertyId and the risk's RiskId are set. Unlinking and going to the source are left to the
 * parent through the callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Badges;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Text;
using WebSharedEnums = Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class IncidentRiskListItem : ComponentBase {
    // Parameters
    [Parameter]
    public IncidentRiskModel IncidentRisk { get; set; }
    /// <summary>
    /// When PropertyId is null, RiskUrl is null, so no link to the risk page is built.
    /// </summary>
    [Parameter]
    public long? PropertyId { get; set; }
    [Parameter]
    public EventCallback<IncidentRiskModel> OnUnlink { get; set; }
    [Parameter]
    public EventCallback<long?> OnGoToSource { get; set; }

    // Properties
    private string RiskUrl => PropertyId is not null && IncidentRisk?.RiskId is not null ? Constants.PageUrls.Properties.Risks(
        propertyId: PropertyId.Value,
        riskId: IncidentRisk.RiskId.Value
    ) : null;
}
