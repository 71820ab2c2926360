/*
 * Wraps ChildContent in a MudTooltip that shows the shared incident tooltip text. Showing on hover
 * is turned on only for incidents that are not paid.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Components.Incidents;

public class IncidentTooltip : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; } = null!;
    [Parameter] public IncidentListDto Incident { get; set; } = null!;

    /// <summary>
    /// Incident must be set before rendering, because every BuildRenderTree call reads it here.
    /// </summary>
    private bool TooltipCanShow => !Incident.IsPaid;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "ShowOnHover", TooltipCanShow);
        builder.AddComponentParameter(2, "Text", Resource.IncidentTooltip);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(4, ChildContent);
        }));
        builder.CloseComponent();
    }
}
