/*
 * Renders a clickable row with a checkbox beside a label and helper text, and keeps a two-way
 * bindable Checked value. A click on the row and a change from the checkbox itself both go through
 * the Checked setter, which stores the new value and raises CheckedChanged only when the value
 * differs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Inputs;
public class BasicCheckbox : ComponentBase
{
    /// <summary>
    /// Backing value for Checked; the setter compares against it, so assigning the same value again
    /// raises no event.
    /// </summary>
    private bool _checked;
    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string HelperText { get; set; }

    [Parameter]
    public bool BasicCheck { get; set; }

    [Parameter]
    public bool Checked
    {
        get => _checked;
        set
        {
            // Returning on equal values stops a parent that writes the bound value back from
            // triggering another CheckedChanged.
            if (value == _checked)
            {
                return;
            }

            _checked = value;
            CheckedChanged.InvokeAsync(value);
        }
    }

    [Parameter]
    public EventCallback<bool> CheckedChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center");
        // The whole row is the click target, so clicking the label or helper text also toggles.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));

        builder.OpenComponent<MudCheckBox<bool>>(3);
        builder.AddComponentParameter(4, "Color", Color.Primary);
        builder.AddComponentParameter(5, "Dense", true);
        builder.AddComponentParameter(6, "Value", Checked);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Checked = value));
        builder.CloseComponent();

        builder.OpenElement(9, "div");

        builder.OpenComponent<MudText>(10);
        builder.AddComponentParameter(11, "Typo", Typo.body2);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, Label)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(15);
        builder.AddComponentParameter(16, "Typo", Typo.body2);
        builder.AddComponentParameter(17, "Class", "font-book");
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(text => text.AddContent(19, HelperText)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Inverts through the setter, e.g. false becomes true and CheckedChanged receives true.
    /// </summary>
    private void Toggle()
    {
        Checked = !Checked;
    }
}
