/*
 * Edits a company's seat counts, SMS limits and feature switches, with its render tree built by
 * hand instead of in markup. A parent calls OpenFor with a company, which copies that company's
 * current values into an update DTO and shows the dialog. The numeric fields and switches then
 * write straight into that DTO through their ValueChanged callbacks. Save sends the DTO with the
 * company's Id to the maintenance service. Only when the service reports success does it hide the
 * dialog and raise OnSave; otherwise the dialog stays open with the edited values intact.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Components.SystemMaintenance;

public class CompanyFeaturesDialog : ComponentBase
{
    [Inject]
    ISettings Settings { get; set; }
    [Inject]
    private ISystemMaintenanceService SystemMaintenanceService { get; set; }
    [Parameter]
    public EventCallback OnSave { get; set; }
    /// <summary>
    /// Bound two-way with the wrapper dialog, so a close from inside EmptyBaseDialog writes false
    /// back here through IsVisibleChanged.
    /// </summary>
    private bool _isVisible;
    /// <summary>
    /// True only while the update call is in flight; it drives the dialog's Loading state and
    /// disables the Save button.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Starts as an empty DTO so the title can render before OpenFor; a null Name just yields "
    /// Features" through string concatenation.
    /// </summary>
    private CompanyDetailsForSystemDto _company = new CompanyDetailsForSystemDto();
    /// <summary>
    /// Holds the edited values; OpenFor replaces it with a fresh copy each time, so edits left
    /// unsaved on close are dropped on the next open.
    /// </summary>
    private SystemCompanyFeaturesUpdateDto _updateDto = new SystemCompanyFeaturesUpdateDto();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddAttribute(1, "Loading", _loading);
        builder.AddAttribute(2, "IsVisible", _isVisible);
        builder.AddAttribute(3, "IsVisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isVisible = value; }));
        // Passed as a method group rather than a prebuilt fragment, so it reads _company and
        // _updateDto afresh on every render.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column pa-8 gap-4");

        builder.OpenComponent<MudText>(2);
        builder.AddAttribute(3, "Typo", Typo.subtitle1);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, _company.Name + " Features")));
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-flex gap-4");
        // Each helper call gets its own outer sequence number, fixed per call site, so the diff
        // matches each field to the same frames across renders.
        AddNumericField(builder, 7, "Etd Caller Seats", _updateDto.NumEtdCallerSeatsPaid, value => { _updateDto.NumEtdCallerSeatsPaid = value; });
        AddNumericField(builder, 8, "Team Locator Seats", _updateDto.NumTeamLocatorSeatsPaid, value => { _updateDto.NumTeamLocatorSeatsPaid = value; });
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex gap-4");
        AddLimitField(builder, 11, "SMS Limit", _updateDto.SmsLimit, value => { _updateDto.SmsLimit = value; },
            "Stop sending SMS when limit is reached");
        AddLimitField(builder, 12, "SMS Warning Limit", _updateDto.SmsWarn, value => { _updateDto.SmsWarn = value; },
            "Log warning in Datadog when limit is reached");
        builder.CloseElement();

        AddSwitch(builder, 13, "Is OSI Enabled", _updateDto.IsOsiEnabled, value => { _updateDto.IsOsiEnabled = value; });
        AddSwitch(builder, 14, "Need property info when reporting an incident", _updateDto.IsPropertyRequiredInIncident,
            value => { _updateDto.IsPropertyRequiredInIncident = value; });

        builder.OpenComponent<BrirobexText>(15);
        builder.AddAttribute(16, "Size", FontSize.Large);
        builder.AddAttribute(17, "Class", "mt-4");
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
            content.AddContent(0, "These settings will be overwritten if the company's subscription is updated")));
        builder.CloseComponent();

        AddSwitch(builder, 19, "Is Company Documents Sharing Enabled", _updateDto.IsCompanyDocumentsSharingEnabled,
            value => { _updateDto.IsCompanyDocumentsSharingEnabled = value; });
        AddSwitch(builder, 20, "Is Check-in Questions Enabled", _updateDto.IsCheckInQuestionsEnabled,
            value => { _updateDto.IsCheckInQuestionsEnabled = value; });
        AddSwitch(builder, 21, "Is End of Day Notifications Enabled", _updateDto.IsEndOfDayNotificationsEnabled,
            value => { _updateDto.IsEndOfDayNotificationsEnabled = value; });
        AddSwitch(builder, 22, "Is Tasks in the Web Portal Enabled", _updateDto.IsTasksOnWebEnabled,
            value => { _updateDto.IsTasksOnWebEnabled = value; });

        builder.OpenComponent<BrirobexButton>(23);
        // The callback is created with this component as receiver, so Blazor re-renders once Save
        // yields at its await, showing the loading state while the request runs.
        builder.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
        builder.AddAttribute(25, "Disabled", _loading);
        builder.AddAttribute(26, "FullWidth", true);
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Save")));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void AddNumericField(RenderTreeBuilder builder, int sequence, string label, int value, Action<int> setValue)
    {
        // The region gives the helper its own sequence space, so its numbers 0 to 4 cannot collide
        // with the caller's, even though several call sites and AddLimitField reuse it.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNumericField<int>>(0);
        builder.AddAttribute(1, "Label", label);
        // Min only bounds input in the field; Save also rejects negative seat counts, but not
        // negative SMS limits.
        builder.AddAttribute(2, "Min", 0);
        builder.AddAttribute(3, "Value", value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void AddLimitField(RenderTreeBuilder builder, int sequence, string label, int value, Action<int> setValue, string hint)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");
        // Nested inside this helper's own region, so reusing AddNumericField at sequence 2 cannot
        // clash with the outer numbering.
        AddNumericField(builder, 2, label, value, setValue);
        builder.OpenElement(3, "small");
        builder.AddContent(4, hint);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddSwitch(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudSwitch<bool>>(0);
        builder.AddAttribute(1, "Label", label);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "Value", value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    public void OpenFor(CompanyDetailsForSystemDto company)
    {
        _company = company;
        // IsCompanyDocumentsSharingEnabled is seeded from the company's IsCompanyDocumentsPremium
        // value, not from a field of the same name.
        _updateDto = new SystemCompanyFeaturesUpdateDto()
        {
            NumEtdCallerSeatsPaid = company.NumEtdCallerSeatsPaid,
            NumTeamLocatorSeatsPaid = company.NumTeamLocatorSeatsPaid,
            IsOsiEnabled = company.IsOsiEnabled,
            IsCheckInQuestionsEnabled = company.IsCheckInQuestionsEnabled,
            IsEndOfDayNotificationsEnabled = company.IsEndOfDayNotificationsEnabled,
            IsTasksOnWebEnabled = company.IsTasksOnWebEnabled,
            IsCompanyDocumentsSharingEnabled = company.IsCompanyDocumentsPremium,
            IsPropertyRequiredInIncident = company.IsPropertyRequiredInIncident,
            SmsLimit = company.SmsLimit,
            SmsWarn = company.SmsWarn,
        };
        _isVisible = true;
        // OpenFor is called from outside the component's own event handling, so InvokeAsync runs
        // StateHasChanged on the renderer's dispatcher.
        InvokeAsync(StateHasChanged);
    }

    public async Task Save()
    {
        // For example, a seat count of -1 returns here before the service call, with no re-render
        // and _loading unchanged, so the dialog simply stays as it was.
        if (_updateDto.NumEtdCallerSeatsPaid < 0 || _updateDto.NumTeamLocatorSeatsPaid < 0) return;

        _loading = true;
        var success = await SystemMaintenanceService.UpdateCompanySeatsAndFeatures(_company.Id, _updateDto);
        _loading = false;
        if (success)
        {
            // Closing and notifying happen only on success; on failure the dialog stays open so
            // the same values can be saved again.
            _isVisible = false;
            await OnSave.InvokeAsync();
        }
        // Makes the final state render even when Save is called directly rather than through the
        // button's callback.
        await InvokeAsync(StateHasChanged);
    }
}
