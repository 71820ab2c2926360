using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Dialogs;

/// <summary>
/// Base dialog component. IsVisible is two-way bound, and changes made by the dialog itself are
/// reported back through IsVisibleChanged.
/// </summary>
public class BrirobexDialog : ComponentBase
{
    #region Parameters
    private bool _isVisible;

    [Parameter]
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            // Only stores the value; the parent setting the parameter is not reported back.
            _isVisible = value;
        }
    }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public RenderFragment FooterContent { get; set; }

    [Parameter]
    public bool IsClickableBackground { get; set; } = false;

    [Parameter]
    public string DialogHeading { get; set; }

    [Parameter]
    public bool DialogDisabled { get; set; }

    [Parameter]
    public string ContainerStyle { get; set; }

    [Parameter]
    public string ContentStyle { get; set; }

    [Parameter]
    public bool DisableClose { get; set; } = false;
    #endregion

    #region Methods

    #region Events
    /// <summary>
    /// A click on the background closes the dialog only when background clicks are enabled and
    /// closing is not blocked, for example while saving.
    /// </summary>
    private async void HandleBackgroundClick()
    {
        if (IsClickableBackground && !DisableClose)
        {
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(false);
        }
    }
    #endregion
    #endregion
}
