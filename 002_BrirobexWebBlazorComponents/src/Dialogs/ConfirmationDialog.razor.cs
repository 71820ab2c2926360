/*
 * A confirmation dialog that code can await. A parent holding a reference calls Show, which can
 * override display parameters, makes the dialog visible, and returns a task that completes when
 * the user answers. The Yes and No handlers, and a hide through IsVisibleChanged, resolve the
 * shared TaskCompletionSource with the matching DialogResult. Only the first resolution counts.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class ConfirmationDialog: ComponentBase
{
    /// <summary>
    /// This is the value returned by Show. Closed means the dialog was dismissed without pressing
    /// either button.
    /// </summary>
    public enum DialogResult
    {
        Closed = 0,
        Yes = 1,
        No = 2,
        Cancel = 3
    }

    /// <summary>
    /// This is a plain field, not a parameter, so visibility is owned by this component and changed
    /// only by Show and the handlers below.
    /// </summary>
    protected bool IsVisible;

    [Parameter]
    public string? Heading { get; set; }

    [Parameter]
    public string? Subheading { get; set; }

    [Parameter]
    public string? SubheadingStyle { get; set; }

    [Parameter]
    public string? Icon { get; set; } = "icon-save-01";

    [Parameter]
    public IconColor IconColor { get; set; } = IconColor.Success;

    [Parameter] 
    public string YesActionText { get; set; } = Resource.DiscardChanges;

    [Parameter] 
    public string NoActionText { get; set; } = Resource.Cancel;

    [Parameter] 
    public string? ImageUrl { get; set; }

    [Parameter] 
    public ButtonType YesActionButtonType { get; set; }

    [Parameter]
    public ButtonType NoActionButtonType { get; set; } = ButtonType.Tertiary;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public RenderFragment? SubHeadingMarkupContent { get; set; }

    [Parameter]
    public int MaxWidth { get; set; } = 400;

    [Parameter]
    public int? MaxButtonsWidth { get; set; }

    [Parameter]
    public int? MaxHeaderWidth { get; set; }

    [Parameter]
    public bool HasCloseIcon { get; set; } = true;

    [Parameter]
    public bool YesDisabled { get; set; }

    [Parameter]
    public bool DisableBackdropClick { get; set; }

    [Parameter]
    public bool TextAlignHeadingCenter { get; set; }

    [Parameter]
    public string? InnerContainerClass { get; set; }

    /// <summary>
    /// Show replaces this on each call, so the initial instance matters only if a handler runs
    /// before the first Show.
    /// </summary>
    private TaskCompletionSource<DialogResult> _result = new();

    public async Task<DialogResult> Show(string? heading = null, string? subheading = null, string? icon = null,
        IconColor? iconColor = null, string? yesActionText = null, ButtonType? yesActionButtonType = null,
        string? noActionText = null, ButtonType? noActionButtonType = null)
    {
        SetParams(heading, subheading, icon, iconColor, yesActionText, yesActionButtonType, noActionText,
            noActionButtonType);
        IsVisible = true;
        // StateHasChanged is routed through InvokeAsync so that Show can be called from outside
        // the renderer's context.
        await InvokeAsync(StateHasChanged);

        // A fresh source is created for each call, so an earlier answer cannot complete this call.
        _result = new TaskCompletionSource<DialogResult>();

        // This completes only when a button or a hide resolves _result. An unanswered dialog
        // leaves the caller waiting.
        return await _result.Task;
    }

    /// <summary>
    /// Null or whitespace strings and null enums keep the current value; for example, Show(heading:
    /// " ") leaves Heading unchanged. Overrides write the parameter properties themselves, so they
    /// last until something sets them again.
    /// </summary>
    private void SetParams(string? heading = null, string? subheading = null, string? icon = null, IconColor? iconColor = null, string? yesActionText = null, ButtonType? yesActionButtonType = null, string? noActionText = null, ButtonType? noActionButtonType = null)
    {
        if (!string.IsNullOrWhiteSpace(heading))
        {
            Heading = heading;
        }
        if (!string.IsNullOrWhiteSpace(subheading))
        {
            Subheading = subheading;
        }
        if (!string.IsNullOrWhiteSpace(icon))
        {
            Icon = icon;
        }
        if (iconColor.HasValue)
        {
            IconColor = iconColor.Value;
        }
        if (!string.IsNullOrWhiteSpace(yesActionText))
        {
            YesActionText = yesActionText;
        }
        if (yesActionButtonType.HasValue)
        {
            YesActionButtonType = yesActionButtonType.Value;
        }
        if (!string.IsNullOrWhiteSpace(noActionText))
        {
            NoActionText = noActionText;
        }
        if (noActionButtonType.HasValue)
        {
            NoActionButtonType = noActionButtonType.Value;
        }
    }

    protected async Task OnYesAction()
    {
        // TrySetResult ignores any answer after the first, so a repeated click does nothing.
        _result.TrySetResult(DialogResult.Yes);
        IsVisible = false;
        await InvokeAsync(StateHasChanged);
    }

    protected async Task OnNoAction()
    {
        _result.TrySetResult(DialogResult.No);
        IsVisible = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// This receives visibility changes raised from the markup. Only hiding resolves the result as
    /// Closed and re-renders; a true value just updates the field.
    /// </summary>
    protected async Task IsVisibleChanged(bool isVisible)
    {
        IsVisible = isVisible;
        if (IsVisible == false)
        {
            _result.TrySetResult(DialogResult.Closed);
            await InvokeAsync(StateHasChanged);
        }
    }
}
