/*
 * Renders a button styled as a MudBlazor checkbox with a label, and the icon switches on
 * IsChecked. A press does not change IsChecked itself: it sends the requested value through
 * IsCheckedChanged and relies on the parent to pass the new value back in. A short lockout, set in
 * ButtonClicked and cleared by ReEnableAfterDelay, drops repeated presses.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Elements;

public class KioskCheckBox : ComponentBase
{
    private const int ButtonPressDelayTimeMs = 250;

    private const string CheckedIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";

    private const string UncheckedIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2z\"/>";
    
    [Parameter]
    public string? Text { get; set; }
    
    [Parameter]
    public bool IsChecked { get; set; }
    
    [Parameter]
    public EventCallback<bool> IsCheckedChanged { get; set; }

    /// <summary>
    /// When false, a checked box ignores presses, so the user can turn it on but not off.
    /// </summary>
    [Parameter]
    public bool CanDeselect { get; set; } = true;

    private string IsCheckedClass => !IsChecked ? "" : "is-checked";

    /// <summary>
    /// Set on a press and cleared 250 ms later. It is never read while rendering, so clearing it
    /// needs no re-render.
    /// </summary>
    private bool _buttonJustClicked;

    private void ButtonClicked()
    {
        // && binds tighter than ||, so this returns while the lockout is active, or when the box
        // is checked and may not be deselected. Example: a press at 0 ms sends !IsChecked, a press
        // at 100 ms is dropped, and a press at 300 ms is handled.
        if (_buttonJustClicked || !CanDeselect && IsChecked)
        {
            return;
        }

        // Disable the button and write a bit of logic to enable it after a delay, so that quick consecutive clicks don't occur
        // This is to ensure that an item gets added / removed from a collection, so that it can be bound correctly to the UI, with
        // immutable array snapshot semantics.
        _buttonJustClicked = true;
        // Neither task is awaited; both are passed to FireForgetSafely, so the handler returns at
        // once.
        IsCheckedChanged.InvokeAsync(!IsChecked).FireForgetSafely();
        ReEnableAfterDelay().FireForgetSafely();
    }

    private async Task ReEnableAfterDelay()
    {
        await Task.Delay(ButtonPressDelayTimeMs);
        _buttonJustClicked = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "mud-checkbox checkout-checkbox " + IsCheckedClass);
        // Bound to pointerdown rather than click, so the toggle fires as soon as the pointer goes
        // down.
        builder.AddAttribute(2, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, ButtonClicked));
        builder.AddAttribute(3, "b-d3hk7238b2");

        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "tabindex", "0");
        builder.AddAttribute(6, "class", "mud-button-root mud-icon-button mud-default-text hover:mud-default-hover");
        builder.AddAttribute(7, "b-d3hk7238b2");
        builder.AddMarkupContent(8, "<input tabindex=\"-1\" type=\"checkbox\" class=\"mud-checkbox-input\" b-d3hk7238b2>\r\n        ");
        builder.OpenComponent<MudIcon>(9);
        builder.AddAttribute(10, nameof(MudIcon.Icon), IsChecked ? CheckedIcon : UncheckedIcon);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n    ");

        builder.OpenComponent<BrirobexText>(12);
        builder.AddAttribute(13, "Size", FontSize.Medium);
        builder.AddAttribute(14, "Responsive", true);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, Text)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
