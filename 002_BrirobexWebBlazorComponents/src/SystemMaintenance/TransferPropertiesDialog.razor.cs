/*
 * Renders a dialog that moves properties, typed as a comma-separated list of numeric ids, to a
 * chosen company under a new contact email. The dialog shows exactly while a target company is
 * held. OpenFor stores that company and asks for a re-render, and closing clears it along with
 * every input and the error text. Transfer calls the maintenance service with the parsed ids.
 * Success shows a snackbar and closes the dialog, and failure writes the returned error
 * descriptions under the inputs.
 */
using AngleSharp.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class TransferPropertiesDialog : ComponentBase
{
    #region injections

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    #endregion

    #region fields

    /// <summary>
    /// Null means hidden: the render passes its presence as BaseDialog's IsVisible. While it is
    /// null the heading reads just "Transfer properties to ", since the null name adds nothing to
    /// the string.
    /// </summary>
    private CompanyDetailsForSystemDto _transferToCompany;
    private string _transferPropertyIdsCsv;
    private string _newContactEmail;
    private string _errorText;

    #endregion

    #region layout

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BaseDialog>(0);
        builder.AddComponentParameter(1, "IsVisible", _transferToCompany != null);
        builder.AddComponentParameter(2, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, UpdateVisibility));
        builder.AddComponentParameter(3, "Heading", "Transfer properties to " + _transferToCompany?.Name);
        builder.AddAttribute(4, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(5, "div");
            body.AddAttribute(6, "class", "px-6 d-flex flex-column");

            // Each note takes four sequence numbers from its start, so starts 7, 12 and 17 cover
            // 7–10, 12–15 and 17–20, leaving the text field at 22 clear; these numbers must stay
            // fixed for the render diff to match frames.
            AddNote(body, 7, "1. This will remove all the existing team members / admins of the property.");
            AddNote(body, 12,
                "2. The new company will own the property. If the property is a private property, it will become a public property.");
            AddNote(body, 17, "3. The email will become the contact person and admin of this property.");

            body.OpenComponent<MudTextField<string>>(22);
            body.AddComponentParameter(23, "Label", "User Email (will become property contact)");
            body.AddComponentParameter(24, "Variant", Variant.Outlined);
            body.AddComponentParameter(25, "Value", _newContactEmail);
            body.AddComponentParameter(26, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => { _newContactEmail = value; }));
            body.CloseComponent();

            body.OpenComponent<MudTextField<string>>(28);
            body.AddComponentParameter(29, "Label", "Property Ids (csv)");
            body.AddComponentParameter(30, "Variant", Variant.Outlined);
            body.AddComponentParameter(31, "Value", _transferPropertyIdsCsv);
            body.AddComponentParameter(32, "ValueChanged",
                EventCallback.Factory.Create<string>(this, value => { _transferPropertyIdsCsv = value; }));
            body.CloseComponent();

            body.OpenComponent<MudText>(34);
            body.AddComponentParameter(35, "Color", Color.Error);
            body.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, _errorText)));
            body.CloseComponent();

            body.OpenComponent<BrirobexButton>(39);
            body.AddComponentParameter(40, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, TransferProperties));
            // Both inputs must be non-blank to enable Transfer, so clicking it never splits a null
            // csv.
            body.AddComponentParameter(41, "Disabled",
                string.IsNullOrWhiteSpace(_newContactEmail) || string.IsNullOrWhiteSpace(_transferPropertyIdsCsv));
            body.AddComponentParameter(42, "Class", "my-5");
            body.AddAttribute(43, "ChildContent", (RenderFragment)(text => text.AddContent(44, "Transfer")));
            body.CloseComponent();

            body.CloseElement();
        }));
        // Above the side bar's drawer, which this wide dialog reaches under on a narrower screen.
        builder.AddComponentParameter(45, "ZIndex", 1300);
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence through sequence + 3, so callers must space their starts at least four apart.
    /// </summary>
    private static void AddNote(RenderTreeBuilder builder, int sequence, string note)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddComponentParameter(sequence + 1, "Typo", Typo.button);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(text => text.AddContent(sequence + 3, note)));
        builder.CloseComponent();
    }

    #endregion

    #region methods

    /// <summary>
    /// Only sets the target company; inputs are already empty from the last close. InvokeAsync lets
    /// this run from outside the renderer's context.
    /// </summary>
    public void OpenFor(CompanyDetailsForSystemDto company)
    {
        _transferToCompany = company;
        InvokeAsync(StateHasChanged);
    }

    private async Task TransferProperties()
    {
        // Entries that don't parse as long are dropped silently, so "12,abc,34" yields 12 and 34.
        // The query is lazy, so parsing happens when the sequence is enumerated, not on this line.
        var ids = _transferPropertyIdsCsv.SplitCommas().Where(id => long.TryParse(id, out var _))
            .Select(long.Parse);
        var success = await SystemService.TransferProperties(_transferToCompany.Id,
            _newContactEmail, ids);
        // On false the error codes become localized descriptions joined by newlines, shown in the
        // red text, and the dialog stays open.
        if (success.Content)
        {
            Snackbar.Add("Properties successfully transferred", Severity.Success);
            UpdateVisibility(false);
        }
        else
        {
            _errorText = string.Join('\n',
                success.ErrorCodes.Select(code => code.GetLocalizedDescription()));
        }
    }

    /// <summary>
    /// A true value is ignored, since opening goes through OpenFor. Closing nulls the company,
    /// which hides the dialog, and resets all inputs and errors.
    /// </summary>
    private void UpdateVisibility(bool isVisible)
    {
        if (!isVisible)
        {
            _transferToCompany = null;
            _newContactEmail = null;
            _transferPropertyIdsCsv = null;
            _errorText = null;
        }
    }
    #endregion
}
