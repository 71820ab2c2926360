/*
 * Renders an activator next to a MudPopover and a click-catching MudOverlay that are both shown
 * while IsOpen is true. Clicking the overlay closes it, which writes false back into IsOpen. The
 * IsOpen setter then raises IsOpenChanged, so the parent learns about the close. Popover content
 * is wrapped in a cascading value of this Dropdown, letting nested components reach the instance
 * that hosts them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;

namespace Brirobex.WebBlazor.Components.Dropdowns;

public class Dropdown : ComponentBase
{
    /// <summary>
    /// Backing field for IsOpen; it is written both by parameter assignment from the parent and by
    /// the overlay's VisibleChanged handler.
    /// </summary>
    private bool _isOpen;
    
    [Parameter]
    public RenderFragment Activator { get; set; } = null!;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public RenderFragment? Content { get; set; }

    [Parameter]
    public Origin TransformOrigin { get; set; }

    [Parameter]
    public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;

    [Parameter]
    public bool RelativeWidth { get; set; } = false;

    [Parameter]
    public bool IsOpen
    {
        get => _isOpen;
        // Raises IsOpenChanged only when the value really changes, so repeated assignments of the
        // same value do not echo. A new value pushed in by the parent is also reported back
        // through the callback. The returned task is not awaited.
        set
        {
            if (_isOpen == value)
            {
                return;
            }

            _isOpen = value;
            IsOpenChanged.InvokeAsync(_isOpen);
        }
    }

    [Parameter]
    public EventCallback<bool> IsOpenChanged { get; set; }

    [Parameter]
    public OverflowBehavior OverflowBehavior { get; set; } = OverflowBehavior.FlipAlways;

    /// <summary>
    /// Always yields "mt-1", a small top margin that separates the popover from the activator.
    /// </summary>
    private string DerivedPopoverClass => new CssBuilder("mt-1").Build();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", Class);
        __builder.AddContent(2, Activator);
        __builder.AddMarkupContent(3, "\r\n    ");
        __builder.OpenComponent<MudPopover>(4);
        __builder.AddComponentParameter(5, "Open", (System.Boolean)(IsOpen));
        // Paper is off so the popover adds no surface of its own, leaving the look to the Content
        // it hosts.
        __builder.AddComponentParameter(6, "Paper", (System.Boolean)(false));
        __builder.AddComponentParameter(7, "AnchorOrigin", (MudBlazor.Origin)(AnchorOrigin));
        __builder.AddComponentParameter(8, "TransformOrigin", (MudBlazor.Origin)(TransformOrigin));
        __builder.AddComponentParameter(9, "RelativeWidth", (System.Boolean)(RelativeWidth));
        __builder.AddComponentParameter(10, "Class", (System.String)(DerivedPopoverClass));
        __builder.AddComponentParameter(11, "OverflowBehavior", (MudBlazor.OverflowBehavior)(OverflowBehavior));
        __builder.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<CascadingValue<Dropdown>>(13);
            // Cascades this instance to everything inside Content, so descendants can declare a
            // cascading Dropdown parameter and act on the dropdown that hosts them.
            __builder2.AddComponentParameter(14, "Value", (object)(this));
            __builder2.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(16, Content);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(17, "\r\n    ");
        // The overlay is visible exactly while the dropdown is open. AutoClose makes a click on it
        // hide it, the onclick default is prevented, and scrolling stays unlocked.
        __builder.OpenComponent<MudOverlay>(18);
        __builder.AddComponentParameter(19, "AutoClose", (System.Boolean)(true));
        __builder.AddComponentParameter(20, "LockScroll", (System.Boolean)(false));
        __builder.AddEventPreventDefaultAttribute(21, "onclick", true);
        __builder.AddComponentParameter(22, "Visible", (System.Boolean)(IsOpen));
        // When the overlay hides itself, the new value is assigned to IsOpen, which runs the
        // setter and raises IsOpenChanged.
        __builder.AddComponentParameter(23, "VisibleChanged", (Microsoft.AspNetCore.Components.EventCallback<System.Boolean>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => IsOpen = __value, IsOpen))));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
