/*
 * Renders one tab as a link when Href is non-blank and as a button otherwise. Both forms get the
 * same state classes, a text span and an optional badge span. Only the button form wires OnClick;
 * the link relies on normal navigation.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Layouts;

public class OpTabButton : ComponentBase
{
    [Parameter]
    public string? Text { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public string? Href { get; set; }

    [Parameter]
    public bool Active { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public TabSize Size { get; set; }

    [Parameter]
    public TabVariant Variant { get; set; }

    [Parameter]
    public bool FullWidth { get; set; }

    [Parameter]
    public bool LeftAligned { get; set; }

    [Parameter]
    public string? BadgeText { get; set; }

    [Parameter]
    public bool BadgeVisible { get; set; }

    /// <summary>
    /// Joins the size and variant classes with three flags. Active, FullWidth and LeftAligned add
    /// is-active, is-full-width and is-left-aligned. A false flag leaves an empty slot, so extra
    /// spaces can appear, which the class attribute tolerates.
    /// </summary>
    private string TabStateClass =>
        $"{Size.CssClass()} {Variant.CssClass()} {(Active ? "is-active" : string.Empty)} {(FullWidth ? "is-full-width" : string.Empty)} {(LeftAligned ? "is-left-aligned" : string.Empty)} ";

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // A whitespace-only Href counts as absent and falls through to the button.
        if (!string.IsNullOrWhiteSpace(Href))
        {
            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "class", "op-tab-button " + TabStateClass);
            __builder.AddAttribute(2, "href", Href);
            __builder.AddAttribute(3, "disabled", Disabled);
            __builder.OpenElement(5, "span");
            __builder.AddContent(7, Text);
            __builder.CloseElement();
            // The badge needs both non-blank text and BadgeVisible; BadgeVisible with empty text
            // renders nothing.
            if (!string.IsNullOrWhiteSpace(BadgeText) && BadgeVisible)
            {
                __builder.OpenElement(8, "span");
                __builder.AddAttribute(9, "class", "op-tab-button-badge");
                __builder.AddContent(11, BadgeText);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            // Returning here keeps the button markup below from being added after the link.
            return;
        }
        __builder.OpenElement(12, "button");
        __builder.AddAttribute(13, "class", "op-tab-button " + TabStateClass);
        // OnClick is wrapped as a mouse-event callback for the element; the click arguments are
        // not passed on to the parent's parameterless callback.
        __builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        __builder.AddAttribute(15, "disabled", Disabled);
        __builder.OpenElement(17, "span");
            __builder.AddContent(19, Text);
            __builder.CloseElement();
        if (!string.IsNullOrWhiteSpace(BadgeText) && BadgeVisible)
        {
            __builder.OpenElement(20, "span");
                __builder.AddAttribute(21, "class", "op-tab-button-badge");
                __builder.AddContent(23, BadgeText);
                __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
