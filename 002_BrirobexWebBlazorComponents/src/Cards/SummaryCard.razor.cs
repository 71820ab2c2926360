/*
 * Renders an elevated summary panel with a heading and an edit button on one row, followed by the
 * caller's Body content. BuildRenderTree sizes a MudPaper and passes BuildPaperContent to it as
 * child content, so the header row and Body become items of one vertical flex column with a gap
 * between them. The card keeps no state, and an edit click reaches the parent only through OnEdit.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Cards;

public class SummaryCard : ComponentBase
{
    [Parameter] public string Heading { get; set; } = null!;
    /// <summary>
    /// If the parent sets no OnEdit, the button still renders and clicking it does nothing.
    /// </summary>
    [Parameter] public EventCallback OnEdit { get; set; }
    [Parameter] public RenderFragment Body { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h100");
        builder.OpenComponent<MudBlazor.MudPaper>(2);
        builder.AddComponentParameter(3, "Class", "d-flex flex-column mud-width-full pa-6 gap-4");
        // A height of 100% lets the paper fill the outer div, while its width stays between 320px
        // and 500px and its height never falls below 300px.
        builder.AddComponentParameter(4, "Height", "100%");
        builder.AddComponentParameter(5, "MinWidth", "320px");
        builder.AddComponentParameter(6, "MaxWidth", "500px");
        builder.AddComponentParameter(7, "MinHeight", "300px");
        builder.AddComponentParameter(8, "Elevation", 4);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)BuildPaperContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildPaperContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex");
        // space-between puts the heading at the left edge and the edit button at the right.
        builder.AddAttribute(2, "style", "justify-content: space-between");

        builder.OpenComponent<MudBlazor.MudText>(3);
        builder.AddComponentParameter(4, "Typo", MudBlazor.Typo.h6);
        builder.AddComponentParameter(5, "Style", "font-weight: 500");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, Heading)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexIconButton>(7);
        builder.AddComponentParameter(8, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(9, "Icon", "icon-edit-05");
        // The parent's OnEdit callback is passed through as the button's OnClick.
        builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create(this, OnEdit));
        // Negative top and right margins pull the button into the paper's padding, nearer the
        // corner.
        builder.AddComponentParameter(11, "Class", "mt-n2 mr-n3");
        builder.CloseComponent();
        builder.CloseElement();

        // Body is added after the header row inside the same paper, so it becomes the next item in
        // the flex column.
        builder.AddContent(12, Body);
    }
}
