/*
 * Renders a clickable kiosk card: a native button wrapping a bordered LayoutFrame that holds an
 * icon-and-title header and then either caller-supplied content or a passive line of text. Clicks
 * reach ButtonClicked in two ways. One is the button's Blazor onclick handler. The other is the
 * interop wrapper's tap event, attached in OnInitializedAsync to the element that carries this
 * instance's _id. ButtonClicked is the single gate for both: it drops clicks while the card is
 * disabled or loading, and within 250 ms of an accepted click, and otherwise raises OnClick
 * without awaiting it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebShared.Enums;
using Shadow = Brirobex.WebBlazor.Components.Enums.Shadow;

#nullable enable

namespace Brirobex.WebBlazor.Components.Kiosk;

public class CheckInHubCard : ComponentBase
{
    /// <summary>
    /// Per-instance element id (32 hex digits without hyphens, from the "N" format); the button
    /// renders it and the interop listener is attached by it, so several cards on one page each get
    /// their own listener.
    /// </summary>
    private string _id = Guid.NewGuid().ToString("N");
    private const int ButtonPressDelayTimeMs = 250;
    /// <summary>
    /// Set by an accepted click and cleared by ReEnableAfterDelay; while it is true, further clicks
    /// from either source are ignored.
    /// </summary>
    private bool _buttonJustClicked;
    
    /// <summary>
    /// We want to manage taps directly as interop so that the button press won't trigger repeated times and cell crashes 
    /// </summary>
    private KioskButtonInteropWrapper _kioskButtonInteropWrapper;
    
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "id", _id);
        // Blazor treats a delegate-valued attribute as an event handler, so an ordinary click also
        // goes through ButtonClicked and its lockout.
        builder.AddAttribute(2, "onclick", new Action(() => ButtonClicked(this, EventArgs.Empty)));
        builder.AddAttribute(3, "class", DerivedClass);
        // Disabled or Loading turns off the native button; ButtonClicked checks the same value, so
        // taps arriving through interop are dropped as well.
        builder.AddAttribute(4, "disabled", CardDisabled);
        builder.OpenComponent<LayoutFrame>(5);
        builder.AddAttribute(6, "Class", "checkin-hub-card");
        builder.AddAttribute(7, "Style", Style);
        builder.AddAttribute(8, "Shadow", Shadow);
        builder.AddAttribute(9, "HasBorder", true);
        builder.AddAttribute(10, "BorderColor", BorderColor);
        builder.AddAttribute(11, "ChildContent", new RenderFragment(RenderCardContent));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Writes into the child fragment's own builder, which is why sequence numbers restart at 0
    /// here.
    /// </summary>
    private void RenderCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center gap-2");
        builder.OpenComponent<BrirobexFeaturedIcon>(2);
        builder.AddAttribute(3, "Icon", HeaderIcon);
        builder.AddAttribute(4, "Size", IconSize.Xxl);
        builder.AddAttribute(5, "Color", IconColor.Gray);
        builder.AddAttribute(6, "Shape", IconShape.Square);
        builder.AddAttribute(7, "HasBorder", false);
        builder.CloseComponent();
        builder.OpenComponent<BrirobexText>(8);
        builder.AddAttribute(9, "Size", FontSize.DisplayXs);
        builder.AddAttribute(10, "Weight", FontWeight.Medium);
        builder.AddAttribute(11, "ChildContent", new RenderFragment(content => content.AddContent(0, HeaderText)));
        builder.CloseComponent();
        builder.CloseElement();

        // AlertActive alone is enough to show ChildContent; PassiveText appears only when both
        // flags are false.
        if (AlertActive || ShowChildContent)
        {
            builder.AddContent(12, ChildContent);
        }
        else
        {
            // The two branches use distinct sequence numbers (12 and 13) so the diff can tell
            // which one was rendered.
            builder.OpenComponent<BrirobexText>(13);
            builder.AddAttribute(14, "Color", (FontColor?)FontColor.Secondary);
            builder.AddAttribute(15, "Size", FontSize.DisplayXs);
            builder.AddAttribute(16, "Weight", FontWeight.Regular);
            builder.AddAttribute(17, "ChildContent", new RenderFragment(content => content.AddContent(0, PassiveText)));
            builder.CloseComponent();
        }
    }
    
    /// <summary>
    /// On init we use Js to listen to taps on the element.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The wrapper is initialized before any listener is attached; the id passed to
        // ListenOnElement must match the one rendered on the button.
        _kioskButtonInteropWrapper = new KioskButtonInteropWrapper(JsRuntime);
        await _kioskButtonInteropWrapper.Init();
        // Removing before adding keeps at most one ButtonClicked subscription on this wrapper.
        _kioskButtonInteropWrapper.OnKioskButtonTapped -= ButtonClicked;
        _kioskButtonInteropWrapper.OnKioskButtonTapped += ButtonClicked;
        await _kioskButtonInteropWrapper.ListenOnElement(_id);
    }
    
    [Parameter]
    public string? HeaderText { get; set; }

    [Parameter]
    public string? HeaderIcon { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }
    
    [Parameter]
    public string? PassiveText { get; set; }

    [Parameter]
    public bool AlertActive { get; set; }
    
    [Parameter]
    public bool ShowChildContent { get; set; }
    
    [Parameter]
    public bool Disabled { get; set; }
    
    /// <summary>
    /// Show the loading spinner
    /// </summary>
    [Parameter]
    public bool Loading { get; set; }
    
    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    private bool CardDisabled => Disabled || Loading;

    /// <summary>
    /// No shadow while disabled or loading and a large shadow otherwise; the border switches to the
    /// warning color whenever AlertActive is set.
    /// </summary>
    private Shadow Shadow => CardDisabled ? Shadow.None : Shadow.Lg;

    private BorderColor BorderColor => AlertActive ? BorderColor.Warning : BorderColor.Default;

    private string DerivedClass
    {
        get
        {
            // Yields "checkin-card", or "checkin-card is-clickable" when the parent has bound
            // OnClick.
            var builder = new MudBlazor.Utilities.CssBuilder("checkin-card")
                .AddClass("is-clickable", OnClick.HasDelegate);
            return builder.Build();
        }
    }

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;
    
    private void ButtonClicked(object sender, EventArgs e)
    {
        // The disabled check comes first, so a click on a disabled card does not start the 250 ms
        // lockout.
        if (CardDisabled)
        {
            return;
        }
        if (_buttonJustClicked)
        {
            return;
        }
        // The flag is set before either task starts, so a second tap handled before the delay ends
        // is ignored. Example: taps at 0 ms and 100 ms fire OnClick once, and a tap at 300 ms
        // fires it again.
        _buttonJustClicked = true;
        // Neither task is awaited, so the lockout ends after the fixed delay even if the OnClick
        // handler is still running.
        OnClick.InvokeAsync().FireForgetSafely();
        ReEnableAfterDelay().FireForgetSafely();
    }
    
    private async Task ReEnableAfterDelay()
    {
        // Wait, then reenable clicking the button
        await Task.Delay(ButtonPressDelayTimeMs);
        _buttonJustClicked = false;
    }
}
