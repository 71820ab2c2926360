/*
 * Back button that calls the parent's OnButtonClicked handler when one is bound. Otherwise it
 * navigates back through a JavaScript interop helper using the injected IJSRuntime.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class KioskBackButton
{
    [Parameter]
    public string Class { get; set; }
    
    [Parameter]
    public string Style { get; set; }
    
    [Parameter]
    public EventCallback OnButtonClicked { get; set; }
    
    [Parameter]
    public bool Disabled { get; set; }
    
    [Parameter]
    public bool Loading { get; set; }
    
    public async Task GoBack()
    {
        if (OnButtonClicked.HasDelegate)
        {
            await OnButtonClicked.InvokeAsync();
            return;
        }
        
        // Loading marks the button busy while the browser navigates. It is set only on the interop
        // path, not when a parent handler takes over.
        Loading = true;
        await JavaScriptMethods.GoBack(JsRuntime);
    }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }
}
