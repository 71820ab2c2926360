/*
 * Renders Count loading rows in a list, each a circle skeleton of CircleSize pixels followed by a
 * rectangle skeleton whose width is a random percentage. Widths are drawn again on every render,
 * so row lengths change each time the component re-renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Kiosk;

public partial class SkeletonList : ComponentBase
{
    [Parameter]
    public int Count { get; set; } = 1;

    [Parameter]
    public int CircleSize { get; set; } = 25;

    [Parameter]
    public int MinPercent { get; set; } = 10;

    [Parameter]
    public int MaxPercent { get; set; } = 80;

    /// <summary>
    /// One generator per component instance, used for every row on every render.
    /// </summary>
    private Random _random = new Random();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "py-4");

        // A Count of zero or less leaves the list empty.
        for (var index = 0; index < Count; index++)
        {
            builder.OpenElement(2, "li");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex flex-row align-center py-2");
            builder.AddAttribute(5, "style", "column-gap: 1rem;");

            builder.OpenComponent<MudSkeleton>(6);
            builder.AddComponentParameter(7, "SkeletonType", SkeletonType.Circle);
            builder.AddComponentParameter(8, "Width", $"{CircleSize}px");
            builder.AddComponentParameter(9, "Height", $"{CircleSize}px");
            builder.CloseComponent();

            builder.OpenComponent<MudSkeleton>(11);
            builder.AddComponentParameter(12, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(13, "Style", "min-width: 200px");
            // Random.Next includes MinPercent and excludes MaxPercent, so the defaults give 10 to
            // 79 percent; equal values always give MinPercent, and MinPercent above MaxPercent
            // makes it throw.
            builder.AddComponentParameter(14, "Width", $"{_random.Next(MinPercent, MaxPercent)}%");
            // Five pixels taller than the circle, for example 30px for the default 25.
            builder.AddComponentParameter(15, "Height", $"{CircleSize + 5}px");
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
