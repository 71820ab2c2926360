using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class KioskHomeLargeButton
{
    /// <summary>
    /// The text to display on the button.
    /// </summary>
    [Parameter]
    public string Text { get; set; }
    
    /// <summary>
    /// The icon to display on the button.
    /// </summary>
    [Parameter]
    public string Icon { get; set; }

    /// <summary>
    /// The event that will be triggered when the button is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<MouseEventArgs> OnButtonClicked { get; set; }
    
    /// <summary>
    /// Determines if the button is primary (true) or secondary (false).
    /// </summary>
    [Parameter]
    public bool IsPrimary { get; set; }
    
    /// <summary>
    /// Shows a loading placeholder instead of the button.
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }
    
    /// <summary>
    /// Removes functionality and changes visual style.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Disabled only adds a visual class; the button element itself is never disabled, so
    /// ButtonClicked must check Disabled itself.
    /// </summary>
    private string ColorClass =>
        new CssBuilder()
            .AddClass("disabled", Disabled)
            .AddClass("primary", IsPrimary)
            .AddClass("secondary", !IsPrimary)
            .Build();

    private bool _buttonJustClicked;

    private const int ButtonPressDelayTimeMs = 250;

    /// <summary>
    /// No keyboard handler is bound, so this tile only reacts to pointer presses.
    /// </summary>
    private void ButtonClicked()
    {
        // Presses within 250 ms of an accepted one are ignored so a double tap cannot start two
        // check-ins or check-outs.
        if (_buttonJustClicked)
            return;
        
        if (Disabled)
            return;
        
        _buttonJustClicked = true;
        
        // The handler is not awaited; the lockout runs alongside it and ends after 250 ms even if
        // the handler is still busy.
        OnButtonClicked.InvokeAsync().FireForgetSafely();
        ReEnableAfterDelay().FireForgetSafely();
    }

    private async Task ReEnableAfterDelay()
    {
        await Task.Delay(ButtonPressDelayTimeMs);
        _buttonJustClicked = false;
    }
}
