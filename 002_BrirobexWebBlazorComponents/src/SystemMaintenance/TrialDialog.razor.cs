/*
 * Renders a dialog for setting or removing a company's trial period. OpenFor loads the company's
 * current trial start and end into two date pickers, records whether a trial exists and shows the
 * dialog. Save sends both dates to the trial service, and Remove asks it to delete the trial. Each
 * sets a loading flag that disables both buttons during the call, and on success hides the dialog
 * and raises OnSave so the parent can react. A failed call only clears the loading flag and leaves
 * the dialog open with no message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Subscription.Trials;
using Portable.Dtos.SystemMaintenance;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class TrialDialog : ComponentBase
{
    #region Injections

    [Inject]
    private ITrialService TrialService { get; set; } = null!;

    #endregion

    /// <summary>
    /// Raised after a successful save or removal, once the dialog has been hidden.
    /// </summary>
    [Parameter]
    public EventCallback OnSave { get; set; }

    #region fields

    /// <summary>
    /// Starts as an empty instance rather than null, so the heading can read its Name before
    /// OpenFor is first called.
    /// </summary>
    private CompanyDetailsForSystemDto _company = new();
    private DateTime? _startTimeUtc;
    private DateTime? _endTimeUtc;
    /// <summary>
    /// Set in OpenFor from whether the company has a trial end, and Remove Trial stays disabled
    /// while it is false. A save does not update it.
    /// </summary>
    private bool _trialExists;

    /// <summary>
    /// Hiding through IsVisibleChanged only flips this flag; the company and dates stay until the
    /// next OpenFor overwrites them.
    /// </summary>
    private bool _isVisible;
    private bool _loading;

    #endregion

    #region layout

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "Loading", _loading);
        builder.AddComponentParameter(2, "IsVisible", _isVisible);
        builder.AddComponentParameter(3, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => { _isVisible = value; }));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(5, "div");
            content.AddAttribute(6, "class", "d-flex flex-column pa-8 gap-4");

            content.OpenComponent<MudText>(7);
            content.AddComponentParameter(8, "Typo", Typo.subtitle1);
            content.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, _company.Name + " Trial")));
            content.CloseComponent();

            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", "d-flex gap-4");

            content.OpenComponent<MudDatePicker>(14);
            content.AddComponentParameter(15, "Label", "Start Date");
            content.AddComponentParameter(16, "Date", _startTimeUtc);
            content.AddComponentParameter(17, "DateChanged",
                EventCallback.Factory.Create<DateTime?>(this, value => { _startTimeUtc = value; }));
            content.CloseComponent();

            content.OpenComponent<MudDatePicker>(19);
            content.AddComponentParameter(20, "Label", "End Date");
            content.AddComponentParameter(21, "Date", _endTimeUtc);
            content.AddComponentParameter(22, "DateChanged",
                EventCallback.Factory.Create<DateTime?>(this, value => { _endTimeUtc = value; }));
            content.CloseComponent();

            content.CloseElement();

            content.OpenComponent<BrirobexButton>(24);
            content.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            // Save needs both dates, which makes CreateDto's reads of the values valid when
            // reached from this button.
            content.AddComponentParameter(26, "Disabled", _loading || !_startTimeUtc.HasValue || !_endTimeUtc.HasValue);
            content.AddComponentParameter(27, "FullWidth", true);
            content.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, "Save")));
            content.CloseComponent();

            content.OpenComponent<MudTooltip>(31);
            content.AddComponentParameter(32, "RootClass", "w100");
            content.AddComponentParameter(33, "Text",
                "This will end the trial, then delete it, as if it never happened. This will allow the company to manually start the trial again if they want");
            content.AddAttribute(34, "ChildContent", (RenderFragment)(tooltip =>
            {
                tooltip.OpenComponent<BrirobexButton>(35);
                tooltip.AddComponentParameter(36, "Type", ButtonType.Destructive);
                tooltip.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Remove));
                tooltip.AddComponentParameter(38, "Disabled", _loading || !_trialExists);
                tooltip.AddComponentParameter(39, "FullWidth", true);
                tooltip.AddAttribute(40, "ChildContent", (RenderFragment)(text => text.AddContent(41, "Remove Trial")));
                tooltip.CloseComponent();
            }));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    #endregion

    #region methods
    /// <summary>
    /// Resets every field from the company on each call, so edits left from an earlier, cancelled
    /// open are discarded.
    /// </summary>
    public void OpenFor(CompanyDetailsForSystemDto company)
    {
        _company = company;
        _trialExists = company.TrialEndUtc.HasValue;
        _startTimeUtc = company.TrialStartUtc;
        _endTimeUtc = company.TrialEndUtc;
        _loading = false;
        _isVisible = true;
        InvokeAsync(StateHasChanged);
    }

    public async Task Remove()
    {
        // When run from the button, ComponentBase re-renders after the part before the first
        // await, so the buttons show as disabled while the service call runs.
        _loading = true;
        var success = await TrialService.RemoveTrial(_company.Id);
        _loading = false;

        // On failure nothing is shown; the dialog keeps its inputs so the user can retry.
        if (success)
        {
            _isVisible = false;
            await OnSave.InvokeAsync();
        }

        // Re-renders to show the cleared loading flag and the hidden state, including when this
        // method is called directly rather than through the button.
        await InvokeAsync(StateHasChanged);
    }

    public async Task Save()
    {
        _loading = true;
        var dto = CreateDto();
        var success = await TrialService.UpdateTrialDetails(_company.Id, dto);
        _loading = false;

        if (success)
        {
            _isVisible = false;
            await OnSave.InvokeAsync();
        }
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Reading Value on an empty DateTime? throws InvalidOperationException, so callers must ensure
    /// both dates are set, as the Save button's Disabled rule does.
    /// </summary>
    private TrialUpdateDto CreateDto()
    {
        return new TrialUpdateDto
        {
            StartUtc = _startTimeUtc.Value,
            EndUtc = _endTimeUtc.Value
        };
    }

    #endregion
}
