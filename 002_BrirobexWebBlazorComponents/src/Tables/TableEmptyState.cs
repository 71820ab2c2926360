/*
 * Parameters for a table's empty-state view: optional icon, message and controls fragments, a
 * heading, and a spacing class defaulting to gap-4.
 */
namespace Brirobex.WebBlazor.Components.Tables;

public partial class TableEmptyState : ComponentBase
{
    [Parameter] public RenderFragment? Icon { get; set; }
    [Parameter] public string Heading { get; set; }
    [Parameter] public RenderFragment? Message { get; set; }
    [Parameter] public RenderFragment? Controls { get; set; }
    [Parameter] public string GapClass { get; set; } = "gap-4";
}
