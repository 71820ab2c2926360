/*
 * Renders the kiosk settings tab as a page title followed by `PropertySettings` for the cascaded
 * `PropertyId`, forwarding `IsUnlocked` unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Kiosk;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyKioskSettingsTab : ComponentBase
{
    [CascadingParameter]
    public long PropertyId { get; set; }

    [Parameter]
    public bool IsUnlocked { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.PropertyTabKiosk);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        // Unlike the incidents and jobs tabs, this one does not wrap its content in
        // `LockablePropertyTab`; `IsUnlocked` goes straight to `PropertySettings`.
        builder.OpenComponent<PropertySettings>(3);
        builder.AddComponentParameter(4, "PropertyId", PropertyId);
        builder.AddComponentParameter(5, "IsUnlocked", IsUnlocked);
        builder.CloseComponent();
    }
}
