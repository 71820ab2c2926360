/*
 * Builds the CSS class for a tab button from its selected and completed flags. Clicks are reported
 * to the parent through IsSelectedChanged, and the parent is left to update IsSelected.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Extensions;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

partial class BrirobexTabButton
{
    [Parameter] public string Title { get; set; }
    [Parameter] public bool IsSelected { get; set; }
    [Parameter] public bool IsCompleted { get; set; }
    
    [Parameter] public EventCallback<bool> IsSelectedChanged { get; set; }
    
    /// <summary>
    /// Example: selected and completed gives "brirobex-tab-button is-selected is-completed"; both
    /// states can show at once.
    /// </summary>
    private string RootClass
    => new CssBuilder("brirobex-tab-button")
            .AddClass("is-selected", IsSelected)
            .AddClass("is-completed", IsCompleted)
            .Build();

    /// <summary>
    /// Always reports true, even when the tab is already selected, so a click never deselects it.
    /// The returned task is not awaited, so this method returns before the parent's handler
    /// finishes.
    /// </summary>
    private void Callback()
    {
        IsSelectedChanged.InvokeAsync(true);
    }
}
