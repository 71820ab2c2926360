/*
 * Lays out a scrolling form body above an ActionBar. The outer div grows to fill the available
 * space and scrolls its own overflow, so the bar stays outside the scrolled area. The inner div
 * applies BodyClass and caps the width at MaxWidth, and the bar receives the same MaxWidth so the
 * two line up.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Components.Templates;

public class FormWithActionBar : ComponentBase { 
    [Parameter] public bool Loading { get; set; } = false;
    [Parameter] public RenderFragment Body { get; set; }
    [Parameter] public RenderFragment ActionBarContent { get; set; }
    [Parameter] public bool ActionBarVisible { get; set; }
    [Parameter] public string MaxWidth { get; set; } = "100%";
    [Parameter] public string BodyClass { get; set; } = "pa-4";

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex-grow-1");
        builder.AddAttribute(2, "style", "overflow: auto;");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", BodyClass);
        // MaxWidth is inserted verbatim into the style, so it must be a valid CSS length such as
        // "100%" or "720px".
        builder.AddAttribute(5, "style", "max-width: " + MaxWidth + ";");
        builder.AddContent(6, Body);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<ActionBar>(8);
        // Loading and visibility are passed through unchanged; this component holds no state of
        // its own.
        builder.AddAttribute(9, "IsVisible", ActionBarVisible);
        builder.AddAttribute(10, "Loading", Loading);
        builder.AddAttribute(11, "MaxWidth", MaxWidth);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(contentBuilder => {
            contentBuilder.AddContent(13, ActionBarContent);
        }));
        builder.CloseComponent();
    }
}
