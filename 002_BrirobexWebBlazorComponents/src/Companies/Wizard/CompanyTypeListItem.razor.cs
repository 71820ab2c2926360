/*
 * Renders one choice in the company-type step: a SelectableListItem that carries Value and shows a
 * large primary-coloured icon, then an optional plus sign with a second icon, then a heading line
 * and a grey sub line. Every piece of content comes from the five parameters, and the component
 * keeps no state of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Components.Companies.Wizard;

/// <summary>
/// Value goes to SelectableListItem unchanged, and Icon, MainText and SubText are rendered exactly
/// as given.
/// </summary>
public class CompanyTypeListItem : ComponentBase
{
    [Parameter]
    public SelectedCompanyType Value { get; set; }
        
    [Parameter]
    public string Icon { get; set; }
        
    [Parameter]
    public string AdditionalIcon { get; set; }
        
    [Parameter]
    public string MainText { get; set; }
        
    [Parameter]
    public string SubText { get; set; }

    /// <summary>
    /// Each integer passed with an Open or Add call is a sequence number that Blazor uses to match
    /// nodes between renders. They must stay fixed literals that rise in source order, so adding an
    /// element means choosing numbers that keep that order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<SelectableListItem>(1);
        builder.AddComponentParameter(2, "Value", Value);
        // The whole visible layout is passed as SelectableListItem's ChildContent, so the outer
        // div only wraps it.
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "d-flex align-center");

            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "icon-block-width d-flex align-center justify-center");
            content.OpenComponent<MudIcon>(8);
            content.AddComponentParameter(9, "Icon", Icon);
            content.AddComponentParameter(10, "Size", Size.Large);
            content.AddComponentParameter(11, "Color", Color.Primary);
            content.CloseComponent();
            // The plus sign and second icon render only when AdditionalIcon holds non-whitespace
            // text. Null, empty or blank skips both and leaves the single icon centred in its
            // block.
            if (!string.IsNullOrWhiteSpace(AdditionalIcon))
            {
                content.OpenComponent<MudText>(12);
                content.AddComponentParameter(13, "Color", Color.Primary);
                content.AddComponentParameter(14, "Class", "big-plus");
                content.AddComponentParameter(15, "ChildContent", (RenderFragment)(plus => plus.AddContent(16, "+")));
                content.CloseComponent();
                content.OpenComponent<MudIcon>(17);
                content.AddComponentParameter(18, "Icon", AdditionalIcon);
                content.AddComponentParameter(19, "Size", Size.Large);
                content.AddComponentParameter(20, "Color", Color.Primary);
                content.CloseComponent();
            }
            content.CloseElement();

            // Text column, with MainText as an h6 heading and SubText as grey body2 text beneath
            // it.
            content.OpenElement(21, "div");
            content.OpenComponent<MudText>(22);
            content.AddComponentParameter(23, "Typo", Typo.h6);
            content.AddComponentParameter(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, MainText)));
            content.CloseComponent();
            content.OpenComponent<MudText>(26);
            content.AddComponentParameter(27, "Typo", Typo.body2);
            content.AddComponentParameter(28, "Class", "grey-text");
            content.AddComponentParameter(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, SubText)));
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
