/*
 * Renders one selectable company as a checkbox followed by its name, and both the box and the name
 * text toggle the same IsSelected flag. Every change goes through CheckedChanged, which writes the
 * flag onto the model first and then raises SelectionChanged for the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Models.Companies;

namespace Brirobex.WebBlazor.Components.Companies;

public class CompanyChecklistItem : ComponentBase
{
    [Parameter]
    public SelectableCompany CompanyModel { get; set; }

    [Parameter]
    public EventCallback SelectionChanged { get; set; }

    /// <summary>
    /// The flag is set before the callback fires, so a parent handler that reads CompanyModel
    /// already sees the new value.
    /// </summary>
    private void CheckedChanged(bool value)
    {
        CompanyModel.IsSelected = value;
        SelectionChanged.InvokeAsync();
    }

    /// <summary>
    /// Clicking the name goes through CheckedChanged rather than setting the flag directly, so the
    /// parent is notified the same way as a checkbox click.
    /// </summary>
    private void ToggleSelection()
    {
        CheckedChanged(!CompanyModel.IsSelected);
    }

    /// <summary>
    /// For example, a selected item gets "company-checklist-item-text is-selected", and an
    /// unselected one gets only the base class.
    /// </summary>
    private string GetClass => "company-checklist-item-text" + (CompanyModel.IsSelected ? " is-selected" : "");

    /// <summary>
    /// CompanyModel and its Company must be non-null when rendering, because both are dereferenced
    /// without checks.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center");
        builder.AddAttribute(2, "b-yrhzahjvh9");
        builder.OpenComponent<CheckBox>(3);
        builder.AddComponentParameter(4, "Size", Size.Medium);
        builder.AddComponentParameter(5, "Checked", CompanyModel.IsSelected);
        builder.AddComponentParameter(6, "CheckedChanged", EventCallback.Factory.Create<bool>(this, CheckedChanged));
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n    ");
        builder.OpenComponent<MudText>(8);
        builder.AddComponentParameter(9, "Class", GetClass);
        builder.AddComponentParameter(10, "onclick", new Action(ToggleSelection));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.AddContent(12, CompanyModel.Company.Name);
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
