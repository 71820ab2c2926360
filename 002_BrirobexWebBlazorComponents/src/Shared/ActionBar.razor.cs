/*
 * Declares the action bar's parameters: visibility and loading flags, child content to render, and
 * a maximum width that defaults to "100%".
 */
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Shared
{
    public partial class ActionBar
    {
        [Parameter] public bool IsVisible { get; set; }
        [Parameter] public bool Loading { get; set; }
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public string MaxWidth { get; set; } = "100%";
    }
}
