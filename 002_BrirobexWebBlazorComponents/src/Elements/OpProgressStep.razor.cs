/*
 * Renders one progress step: an indicator icon, then a content block with an optional heading and
 * subheading. Done chooses the icon and, together with IsDisabled, the modifier classes on the
 * root, so a step can be both done and disabled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Elements;

public class OpProgressStep : ComponentBase
{
    /// <summary>
    /// The icon markup is inserted as raw markup and carries the same b- attribute as the elements
    /// built here, so styles scoped to this component also match the svg.
    /// </summary>
    private const string DoneIconMarkup =
        "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" viewBox=\"0 0 24 24\" fill=\"none\" b-k5s7wgfuo1><path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M17.096 7.39004L9.93602 14.3L8.03602 12.27C7.68602 11.94 7.13602 11.92 6.73602 12.2C6.34602 12.49 6.23602 13 6.47602 13.41L8.72602 17.07C8.94602 17.41 9.32601 17.62 9.75601 17.62C10.166 17.62 10.556 17.41 10.776 17.07C11.136 16.6 18.006 8.41004 18.006 8.41004C18.906 7.49004 17.816 6.68004 17.096 7.38004V7.39004Z\" fill=\"currentColor\" b-k5s7wgfuo1></path></svg>";

    private const string PendingIconMarkup =
        "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" viewBox=\"0 0 24 24\" fill=\"none\" b-k5s7wgfuo1><circle cx=\"12\" cy=\"12\" r=\"4\" fill=\"currentColor\" b-k5s7wgfuo1></circle></svg>";

    [Parameter]
    public string? Heading { get; set; }

    [Parameter]
    public string? Subheading { get; set; }

    [Parameter]
    public bool Done { get; set; }

    [Parameter]
    public bool IsDisabled { get; set; }

    /// <summary>
    /// Example: Done true and IsDisabled false give "op-step is-done".
    /// </summary>
    private string DerivedClass => new CssBuilder("op-step")
        .AddClass("is-done", Done)
        .AddClass("is-disabled", IsDisabled)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", DerivedClass);
        builder.AddAttribute(2, "b-k5s7wgfuo1");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "op-step-indicator");
        builder.AddAttribute(5, "b-k5s7wgfuo1");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "op-step-icon");
        builder.AddAttribute(8, "b-k5s7wgfuo1");
        // The two icon branches use different sequence numbers, so changing Done replaces the icon
        // markup instead of patching it in place.
        if (Done)
        {
            builder.AddMarkupContent(9, DoneIconMarkup);
        }
        else
        {
            builder.AddMarkupContent(10, PendingIconMarkup);
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n    ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "op-step-content");
        builder.AddAttribute(14, "b-k5s7wgfuo1");
        // A null, empty or whitespace-only heading renders no paragraph, so no empty heading
        // element takes up space. The subheading below follows the same rule.
        if (!string.IsNullOrWhiteSpace(Heading))
        {
            builder.OpenElement(15, "p");
            builder.AddAttribute(16, "class", "op-step-heading");
            builder.AddAttribute(17, "b-k5s7wgfuo1");
            builder.AddContent(18, Heading);
            builder.CloseElement();
        }
        if (!string.IsNullOrWhiteSpace(Subheading))
        {
            builder.OpenElement(19, "p");
            builder.AddAttribute(20, "class", "op-step-subheading");
            builder.AddAttribute(21, "b-k5s7wgfuo1");
            builder.AddContent(22, Subheading);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}
