/*
 * Sets the browser page title once, through a JS interop wrapper, when the component initializes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;

namespace Brirobex.WebBlazor.Components.Shared;

public class BrirobexPageTitle : ComponentBase
{
    [Inject] private IJSRuntime _js { get; set; } = default!;
    private SetPageTitleWrapper _setPageTitleWrapper = null!;
    [Parameter] public string? Title { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _setPageTitleWrapper = new SetPageTitleWrapper(_js);
        // Init is awaited before SetTitle. A later change to Title has no effect, because only
        // OnInitializedAsync sends it.
        await _setPageTitleWrapper.Init();
        await _setPageTitleWrapper.SetTitle(Title);
    }
}
