/*
 * Declares the empty-state view's parameters: an optional icon or image source, a heading, a
 * message and an add-action label, plus add and back callbacks raised to the parent.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Shared
{
    public partial class EmptyState
    {
        [Parameter] public string? Icon { get; set; }
        [Parameter] public string? ImgSrc { get; set; }
        [Parameter] public string? Heading { get; set; }
        [Parameter] public string? Message { get; set; }
        [Parameter] public string? AddActionText { get; set; }
        /// <summary>
        /// If a parent binds neither callback, the EventCallback stays unset, and invoking it does
        /// nothing.
        /// </summary>
        [Parameter] public EventCallback OnAddClicked { get; set; }
        [Parameter] public EventCallback OnBackClicked { get; set; }
    }
}
