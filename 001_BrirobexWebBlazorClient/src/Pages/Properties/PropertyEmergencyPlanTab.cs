/*
 * Renders the emergency plan tab's page title and then an EmergencyPlan component, passing the
 * cascaded property id and the parent-set unlocked flag straight through with no logic of its own.
 */
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyEmergencyPlanTab : ComponentBase
{
    /// <summary>
    /// Filled from an ancestor's cascading value rather than from a parent attribute; if no
    /// ancestor cascades a long, it stays 0 and EmergencyPlan receives 0.
    /// </summary>
    [CascadingParameter] public long PropertyId { get; set; }
    [Parameter] public bool IsUnlocked { get; set; } = false;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BrirobexPageTitle>(0);
        __builder.AddComponentParameter(1, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Resource.PropertyTabEmergencyPlan));
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n\r\n");
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Property.EmergencyPlan>(3);
        __builder.AddComponentParameter(4, "PropertyId", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<long>(PropertyId));
        __builder.AddComponentParameter(5, "IsUnlocked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsUnlocked));
        __builder.CloseComponent();
    }
}
