using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class KioskFooterButton
{
    /// <summary>
    /// The text to display on the button. Optional.
    /// </summary>
    [Parameter]
    public string Text { get; set; }

    /// <summary>
    /// Display an icon at the start of the button text. Optional.
    /// </summary>
    [Parameter]
    public string IconStart { get; set; }
    
    /// <summary>
    /// Display an icon at the end of the button text. Optional.
    /// </summary>
    [Parameter]
    public string IconEnd { get; set; }

    /// <summary>
    /// The event that will be triggered when the button is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<MouseEventArgs> OnButtonClicked { get; set; }
    
    /// <summary>
    /// The visual style of the button.
    /// </summary>
    [Parameter]
    public KioskButtonVariant Variant { get; set; }
    
    /// <summary>
    /// The color of the button.
    /// </summary>
    [Parameter]
    public KioskButtonColor Color { get; set; }
    
    /// <summary>
    /// Removes functionality and greys out the button.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }
    
    /// <summary>
    /// Any CSS class you may want to add to the default classes.
    /// </summary>
    [Parameter]
    public string Class { get; set; }
    
    /// <summary>
    /// Any CSS class you may want to add to the default styles.
    /// </summary>
    [Parameter]
    public string Style { get; set; }
    
    /// <summary>
    /// Will show a spinner instead of text and buttons.
    /// </summary>
    [Parameter]
    public bool Loading { get; set; }
    
    /// <summary>
    /// Unknown colour values fall back to the primary class, as do unknown variants to filled
    /// below, so the button is never left unstyled.
    /// </summary>
    private string ColorClass =>
        Color switch
        {
            KioskButtonColor.Primary => "kiosk-button-primary",
            KioskButtonColor.Secondary => "kiosk-button-secondary",
            _ => "kiosk-button-primary"
        };
    
    private string VariantClass =>
        Variant switch
        {
            KioskButtonVariant.Filled => "kiosk-button-filled",
            KioskButtonVariant.Outlined => "kiosk-button-outlined",
            _ => "kiosk-button-filled"
        };
    
    private string DerivedClass =>
        new CssBuilder("kiosk-button")
            .AddClass(ColorClass)
            .AddClass(VariantClass)
            .AddClass(Class, !string.IsNullOrWhiteSpace(Class))
            .Build();
    
    /// <summary>
    /// Filled buttons always use inverted text whatever the colour; only outlined buttons take
    /// their text colour from Color.
    /// </summary>
    private FontColor GetFontColor()
    {
        if (Variant == KioskButtonVariant.Filled)
            return FontColor.InvertedText;
        
        return Color switch
        {
            KioskButtonColor.Primary => FontColor.Emerald700,
            KioskButtonColor.Secondary => FontColor.Gray700,
            _ => FontColor.Emerald700
        };
    }
    
    /// <summary>
    /// Spinner colour follows the same rules as the text colour so the loading state matches the
    /// button it replaces.
    /// </summary>
    private string GetSpinnerColor()
    {
        if (Variant == KioskButtonVariant.Filled)
            return "var(--web-white)";
        
        return Color switch
        {
            KioskButtonColor.Primary => "var(--web-emerald-700)",
            KioskButtonColor.Secondary => "var(--web-gray-700)",
            _ => "var(--web-emerald-700)"
        };
    }
    
    private bool _buttonJustClicked;
    
    private const int ButtonPressDelayTimeMs = 250;
    
    /// <summary>
    /// Fires on pointer down so touch screens respond at once; the Disabled and Loading check backs
    /// up the disabled attribute for keyboard input.
    /// </summary>
    private void ButtonClicked()
    {
        if (Disabled || Loading)
            return;
        
        if (_buttonJustClicked)
            return;
        
        // Setting the flag before starting the handler makes a second press within 250 ms a no-op,
        // even while the handler is still running.
        _buttonJustClicked = true;
        
        // Both tasks run without being awaited, so the lockout is timed from the press, not from
        // the end of the handler.
        OnButtonClicked.InvokeAsync().FireForgetSafely();
        ReEnableAfterDelay().FireForgetSafely();
    }

    private void HandleKeyDown(KeyboardEventArgs e)
    {
        // Keyboard activation is needed because pointerdown alone does not fire for Enter or
        // Space.
        switch (e.Key)
        {
            case "Enter":
            case " ":
                ButtonClicked();
                break;
        }
    }
    
    private async Task ReEnableAfterDelay()
    {
        await Task.Delay(ButtonPressDelayTimeMs);
        _buttonJustClicked = false;
    }
}
