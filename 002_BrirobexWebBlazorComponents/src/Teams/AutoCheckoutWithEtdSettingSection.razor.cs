/*
 * Shows and edits a company's auto-checkout-with-ETD setting. It renders a checkbox, a caption
 * saying who enabled the setting and when, and a confirmation dialog. Nothing inside the outer div
 * renders until the first OnAfterRenderAsync pass calls GetData, which loads the config for
 * CompanyId and re-renders. Unchecking the box saves at once, but checking it only opens the
 * dialog. The save happens when the Confirm button runs EnableConfirmed, and closing the dialog
 * any other way reverts the checkbox. Every save reloads the config, so the caption and _isEnabled
 * always come back from the service.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Companies;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Teams;

public class AutoCheckoutWithEtdSettingSection : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on each element this component emits, matching the scoping
    /// attribute that isolated CSS selectors use.
    /// </summary>
    private const string CssScope = "b-6zlv45hof8";

    [Inject]
    private IAutoCheckoutWithEtdConfigService AutoCheckoutWithEtdConfigService { get; set; } = default!;

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Null until the first load finishes, and the whole inner block of BuildRenderTree is skipped
    /// while it is null.
    /// </summary>
    private Portable.Dtos.Companies.GetAutoCheckoutWithEtdConfigDto? _configDto;
    /// <summary>
    /// Checkbox state, which can differ from _configDto.IsEnabled while the confirmation dialog is
    /// open. SaveData compares the two to decide whether to call the service.
    /// </summary>
    private bool _isEnabled = false;
    /// <summary>
    /// Set only by the Confirm button, it tells DialogVisibilityChanged not to undo the checkbox
    /// when the dialog closes. GetData clears it after each load.
    /// </summary>
    private bool _isConfirmed = false;
    private bool _isDialogVisible;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // If Class is null, the concatenation yields just "banner-main ".
        builder.AddAttribute(1, "class", "banner-main " + Class);
        builder.AddAttribute(2, CssScope);
        if (_configDto is not null)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex align-center");
            builder.AddAttribute(5, CssScope);

            builder.OpenComponent<MudCheckBox<bool>>(6);
            builder.AddComponentParameter(7, "Value", _isEnabled);
            builder.AddComponentParameter(8, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, async (bool value) => await CheckedChanged(value)));
            builder.AddComponentParameter(9, "Color", Color.Primary);
            builder.CloseComponent();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, CssScope);

            builder.OpenComponent<BrirobexText>(13);
            builder.AddComponentParameter(14, "Weight", FontWeight.Medium);
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(16, Resource.AutoCheckoutWithEtdCheckboxLabel);
            }));
            builder.CloseComponent();

            // The enabled-by caption appears only once the config records a time the setting was
            // enabled.
            if (_configDto.EnabledAtDateTimeUtc.HasValue)
            {
                builder.OpenComponent<BrirobexText>(17);
                builder.AddComponentParameter(18, "Size", FontSize.Caption);
                builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(content =>
                {
                    // Fills the resource format with the user name, then an admin suffix or empty
                    // text, then the enabled time turned into a local date string.
                    content.AddContent(20, string.Format(
                        Resource.AutoCheckoutWithEtdEnabledByTag,
                        _configDto.EnabledByUserName,
                        _configDto.WasEnabledBySystemAdmin ? "(Brirobex Admin)" : "",
                        _configDto.EnabledAtDateTimeUtc.Value.UtcToLocalDateString()));
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The dialog is always in the tree when the config is loaded; IsVisible alone decides
            // whether it shows.
            builder.OpenComponent<EmptyBaseDialog>(22);
            builder.AddComponentParameter(23, "IsVisible", _isDialogVisible);
            builder.AddComponentParameter(24, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, DialogVisibilityChanged));
            builder.AddComponentParameter(25, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<BrirobexText>(26);
                dialog.AddComponentParameter(27, "Size", FontSize.H4);
                dialog.AddComponentParameter(28, "Weight", FontWeight.SemiBold);
                dialog.AddComponentParameter(29, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(30, Resource.AutoCheckoutWithEtdWarningHeading);
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<BrirobexText>(32);
                dialog.AddComponentParameter(33, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(34, Resource.AutoCheckoutWithEtdWarningBody);
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<BrirobexButton>(36);
                dialog.AddComponentParameter(37, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, EnableConfirmed));
                dialog.AddComponentParameter(38, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(39, Resource.Confirm);
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Loading waits until after the first render, so the first paint shows only the empty outer
    /// div.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await GetData();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    private async Task GetData()
    {
        _configDto = await AutoCheckoutWithEtdConfigService.Get(CompanyId);
        _isEnabled = _configDto.IsEnabled;
        _isConfirmed = false;
        // A re-render is requested here because OnAfterRenderAsync does not re-render by itself;
        // InvokeAsync runs StateHasChanged on the renderer's context.
        await InvokeAsync(StateHasChanged);
    }

    private async Task SaveData()
    {
        // Skips the service when the checkbox already matches the loaded value. With _configDto
        // null the comparison is false, so the save goes ahead.
        if (_isEnabled == _configDto?.IsEnabled)
        {
            return;
        }

        await AutoCheckoutWithEtdConfigService.Save(CompanyId, _isEnabled);
        // Reloading refreshes the caption fields and resets _isConfirmed.
        await GetData();
    }

    private async Task CheckedChanged(bool? isEnabled)
    {
        // Null or unchanged values are ignored, so a repeated event does nothing.
        if (isEnabled is null || isEnabled == _isEnabled)
        {
            return;
        }

        _isEnabled = isEnabled.Value;
        // Example: checking a box that loaded false sets _isEnabled true and opens the dialog
        // without saving. Unchecking a box that loaded true saves false straight away.
        if (_isEnabled)
        {
            _isDialogVisible = true;
        }
        else
        {
            await SaveData();
        }
    }

    private async Task EnableConfirmed()
    {
        // Marks the enable as confirmed so DialogVisibilityChanged will not revert _isEnabled when
        // the dialog reports it closed.
        _isConfirmed = true;
        _isDialogVisible = false;
        await SaveData();
    }

    private void DialogVisibilityChanged(bool newVisibility)
    {
        // Closing without confirming, such as dismissing the dialog after checking the box, sets
        // _isEnabled back to false. Nothing was saved, so the stored value is unchanged.
        if (!newVisibility && !_isConfirmed)
        {
            _isEnabled = false;
        }

        _isDialogVisible = newVisibility;
    }
}
