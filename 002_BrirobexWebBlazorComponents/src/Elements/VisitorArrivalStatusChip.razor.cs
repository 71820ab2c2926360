/*
 * Shows an arrival status as an OpBadge whose text is the status's localized description and whose
 * colour class depends on the status.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Badges;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Elements;

public class VisitorArrivalStatusChip : ComponentBase
{
    private const string ScopeId = "b-47s5zv7qh6";

    [Parameter]
    public ArrivalEventStatus ArrivalStatus { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");
        builder.AddAttribute(2, ScopeId);
        builder.OpenComponent<OpBadge>(3);
        builder.AddComponentParameter(4, "Text", ArrivalStatus.GetLocalizedDescription());
        // "mt-1" always stays ahead of the status class, so every status chip gets the same top
        // margin.
        builder.AddComponentParameter(5, "Class", "mt-1 " + StatusChipClass(ArrivalStatus));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private static string StatusChipClass(ArrivalEventStatus arrivalStatus)
    {
        // Only CheckedIn gets "chip-checked-in"; every other ArrivalEventStatus value falls to
        // "chip-arrived".
        return arrivalStatus switch
        {
            ArrivalEventStatus.CheckedIn => "chip-checked-in",
            _ => "chip-arrived"
        };
    }
}
