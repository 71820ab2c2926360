/*
 * Filled, pill-shaped button whose CSS classes and text color are derived from its parameters,
 * with a short debounce so repeated presses within 250 ms fire OnClicked once. HandleKeyDown sends
 * Enter and Space into ButtonClicked. ButtonClicked ignores input while Disabled or Loading or
 * while _buttonJustClicked is set. Otherwise it sets the flag, starts the callback without
 * awaiting it, and starts a delay that clears the flag again.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class KioskButton
{
    [Parameter]
    public string Text { get; set; }
        
    [Parameter]
    public string IconStart { get; set; }
    
    [Parameter]
    public string IconEnd { get; set; }

    [Parameter]
    public EventCallback<MouseEventArgs> OnClicked { get; set; }

    [Parameter]
    public Color Color { get; set; }
    
    [Parameter]
    public bool Disabled { get; set; }
    
    [Parameter]
    public string Class { get; set; }
    
    [Parameter]
    public string ButtonClass { get; set; }
    
    [Parameter]
    public string ButtonStyle { get; set; }
    
    [Parameter]
    public bool Loading { get; set; }
    
    [Parameter]
    public FontWeight FontWeight { get; set; }

    [Parameter]
    public FontColor FontColor { get; set; }
    
    [Parameter]
    public bool IsSmall { get; set; }
    
    /// <summary>
    /// This should be a Bootstrap width style, i.e. 'w-25'.
    /// </summary>
    [Parameter]
    public string Width { get; set; }
    
    [Parameter]
    public bool UseWidePadding { get; set; }
    
    [Parameter] 
    public bool ScaleTextWithScreen { get; set; } = true;
    
    [Parameter]
    public bool AutoFocus { get; set; }
    
    /// <summary>
    /// Disabled overrides the FontColor parameter, so a disabled button always shows DisabledText.
    /// </summary>
    private FontColor TextColor => Disabled ? FontColor.DisabledText : FontColor;

    /// <summary>
    /// IsSmall wins over ScaleTextWithScreen: small gives 'small-text'; otherwise scaling (true by
    /// default) gives 'text', and turning it off gives no class.
    /// </summary>
    private string TextClass => IsSmall ? "small-text" : ScaleTextWithScreen ? "text" : "";

    /// <summary>
    /// Vertical padding follows IsSmall; for example, IsSmall false gives 'py-3 py-lg-5'.
    /// ButtonClass is appended last and skipped when null or whitespace.
    /// </summary>
    private string DerivedButtonClass =>
        new CssBuilder("mud-button")
            .AddClass("mud-button-root")
            .AddClass("mud-button-filled")
            .AddClass("mud-width-full")
            .AddClass("mud-ripple")
            .AddClass("mud-button-disable-elevation")
            // While the FE has a number of different button styles, we want them all to share these base styles.
            .AddClass("py-3 py-lg-5", !IsSmall)
            .AddClass("py-2", IsSmall)
            .AddClass("wide-padding", UseWidePadding)
            .AddClass("rounded-pill")
            .AddClass("align-self-center")
            .AddClass(GetColorClass(Color))
            .AddClass(ButtonClass, !string.IsNullOrWhiteSpace(ButtonClass))
            .Build();
    
    
    private string DerivedIconClass => new CssBuilder("button-icon")
        .AddClass("mud-button-icon-size-large")
        .Build();
    
    /// <summary>
    /// Shared between ButtonClicked and ReEnableAfterDelay. While it is true, further presses are
    /// dropped.
    /// </summary>
    private bool _buttonJustClicked;
    
    private const int ButtonPressDelayTimeMs = 250;
    
    private void ButtonClicked()
    {
        if (Disabled || Loading)
            return;
        
        if (_buttonJustClicked)
            return;
        
        _buttonJustClicked = true;
        
        // Neither task is awaited here, so the flag clears about 250 ms after the press however
        // long OnClicked takes.
        OnClicked.InvokeAsync().FireForgetSafely();
        ReEnableAfterDelay().FireForgetSafely();
    }

    private void HandleKeyDown(KeyboardEventArgs e)
    {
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

    /// <summary>
    /// Colors other than the four mapped ones, such as Color.Info, fall back to the default filled
    /// class.
    /// </summary>
    private string GetColorClass(Color color) =>
        color switch
        {
            Color.Primary => "mud-button-filled-primary",
            Color.Dark => "mud-button-filled-dark",
            Color.Secondary => "mud-button-filled-secondary",
            Color.Default => "mud-button-filled-default",
            _ => "mud-button-filled-default"
        };
}
