using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Dialogs;

/// <summary>
/// Base dialog component. IsVisible is two-way bound, and any assignment is reported back through
/// IsVisibleChanged.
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
            _isVisible = value;
            // Fires on every assignment, including when the parent sets the parameter. Its task is
            // not awaited.
            IsVisibleChanged.InvokeAsync(value);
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
    private void HandleBackgroundClick()
    {
        if (IsClickableBackground && !DisableClose)
        {
            IsVisible = false;
        }
    }
    #endregion
    #endregion
}
