/*
 * Exposes ChildContent so a parent can supply this error message's markup.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Forms;

public partial class ErrorMessage
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
}
