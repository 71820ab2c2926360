/*
 * Renders one template checklist entry as a bordered card with a checkbox, a notes button and an
 * optional notes input. Changes to the tick or the notes are written straight into the Checkbox
 * model, which the parent also holds, and are then reported through CheckboxUpdated with no
 * payload. The notes input appears when the item already has notes or after the notes button sets
 * AddNotes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using System.Threading.Tasks;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Tasks;
public class TemplateChecklistItem : ComponentBase
{
    [Parameter]
    public CheckboxModel Checkbox { get; set; }

    [Parameter]
    public EventCallback CheckboxUpdated { get; set; }

    [Parameter]
    public bool AddNotes { get; set; }

    [Parameter]
    public bool Readonly { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<Card>(1);
        builder.AddComponentParameter(2, "HasBorder", true);
        builder.AddComponentParameter(3, "HasShadow", false);
        builder.AddComponentParameter(4, "Class", "checklist-item-card");
        builder.AddComponentParameter(5, "ContentClass", "d-flex flex-column pa-3 gap-3");
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenElement(7, "div");
            cardBuilder.AddAttribute(8, "class", "d-flex align-center");

            cardBuilder.OpenComponent<BrirobexCheckbox>(9);
            cardBuilder.AddComponentParameter(10, "Checked", Checkbox.IsChecked);
            cardBuilder.AddComponentParameter(11, "CheckedChanged", EventCallback.Factory.Create<bool>(this, IsCheckedChanged));
            cardBuilder.AddComponentParameter(12, "Size", CheckboxSize.Md);
            cardBuilder.AddComponentParameter(13, "LabelFontSize", FontSize.Sm);
            // An editable item shows no label and does not stretch; a fixed item shows its Name
            // across the full width.
            cardBuilder.AddComponentParameter(14, "Label", Checkbox.IsEditable ? string.Empty : Checkbox.Name);
            cardBuilder.AddComponentParameter(15, "FullWidth", !Checkbox.IsEditable);
            cardBuilder.AddComponentParameter(16, "Disabled", Readonly);
            cardBuilder.CloseComponent();

            // Readonly disables the checkbox and the notes input and hides this button, but
            // existing notes are still shown.
            if (!Readonly)
            {
                cardBuilder.OpenComponent<BrirobexIconButton>(17);
                cardBuilder.AddComponentParameter(18, "Icon", "icon-message-square-02");
                cardBuilder.AddComponentParameter(19, "Type", ButtonType.TertiaryText);
                // Sets the flag locally; the callback's receiver is this component, so Blazor
                // re-renders it after the click, which reveals the notes input.
                cardBuilder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, () => { AddNotes = true; }));
                cardBuilder.CloseComponent();
            }

            cardBuilder.CloseElement();

            // Example: with Notes null and AddNotes false, no input renders; after the button
            // click AddNotes is true, so an empty input appears and AutoFocus puts the cursor in
            // it.
            if (!string.IsNullOrEmpty(Checkbox.Notes) || AddNotes)
            {
                cardBuilder.OpenComponent<BrirobexInput<string>>(21);
                cardBuilder.AddComponentParameter(22, "InputStyle", "background-color: var(--web-gray-50); border: none;");
                cardBuilder.AddComponentParameter(23, "Placeholder", Resource.AddNote);
                cardBuilder.AddComponentParameter(24, "Value", Checkbox.Notes);
                cardBuilder.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, NotesChanged));
                cardBuilder.AddComponentParameter(26, "AutoFocus", AddNotes);
                cardBuilder.AddComponentParameter(27, "Disabled", Readonly);
                // Notes are capped at 500 characters by the input itself.
                cardBuilder.AddComponentParameter(28, "MaxLength", 500);
                cardBuilder.AddComponentParameter(29, "FullWidth", true);
                cardBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Writes the new state into the shared model before notifying, so the parent's handler already
    /// sees the updated IsChecked.
    /// </summary>
    private async Task IsCheckedChanged(bool value)
    {
        Checkbox.IsChecked = value;

        await CheckboxUpdated.InvokeAsync();
    }

    /// <summary>
    /// Same order as IsCheckedChanged: the text is stored on the model first, then the parent is
    /// notified.
    /// </summary>
    private async Task NotesChanged(string value)
    {
        Checkbox.Notes = value;

        await CheckboxUpdated.InvokeAsync();
    }
}
