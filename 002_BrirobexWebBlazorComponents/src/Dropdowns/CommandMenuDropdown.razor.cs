/*
 * Wraps the shared Dropdown so that its popover content is always a CommandMenu, and passes the
 * positioning, overflow and open-state parameters straight through to it. The caller supplies the
 * Activator that is shown inline and the MenuItems that fill the menu. The menu's inline style
 * combines a fixed max-height with any extra ListStyle. Open state is not stored here: IsOpen goes
 * down to Dropdown, and changes Dropdown reports come back out through this component's
 * IsOpenChanged, so the parent must hold and bind the value for it to stick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Menus;

namespace Brirobex.WebBlazor.Components.Dropdowns;

public class CommandMenuDropdown : ComponentBase
{
    [Parameter]
    public RenderFragment Activator { get; set; } = null!;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? MenuClass { get; set; }

    [Parameter]
    public bool IsWizardStyle { get; set; }

    [Parameter]
    public bool HasDividers { get; set; }

    [Parameter]
    public RenderFragment? MenuItems { get; set; }

    [Parameter]
    public Origin TransformOrigin { get; set; }

    [Parameter]
    public Origin AnchorOrigin { get; set; } = Origin.BottomLeft;

    [Parameter]
    public bool RelativeWidth { get; set; } = false;

    /// <summary>
    /// Pixel cap on the menu list's height; it becomes the max-height declaration in
    /// DerivedListStyle, so long menus scroll inside the popover instead of growing it.
    /// </summary>
    [Parameter]
    public int MaxHeight { get; set; } = 260;

    [Parameter]
    public bool IsOpen { get; set; } = false;

    [Parameter]
    public EventCallback<bool> IsOpenChanged { get; set; }

    /// <summary>
    /// Custom style for listview seen in popover.
    /// </summary>
    [Parameter]
    public string? ListStyle { get; set; }

    [Parameter]
    public OverflowBehavior OverflowBehavior { get; set; } = OverflowBehavior.FlipAlways;

    /// <summary>
    /// Builds the menu's style with max-height first and the caller's ListStyle after it. For
    /// example, MaxHeight 260 and ListStyle "color:red" give a max-height of 260px followed by the
    /// colour rule. Because ListStyle comes later in the same style attribute, a max-height inside
    /// ListStyle overrides the MaxHeight value.
    /// </summary>
    private string DerivedListStyle
    {
        get
        {
            string maxHeightPropertyName = "max-height";
            var styleBuilder = new StyleBuilder().AddStyle(maxHeightPropertyName, $"{MaxHeight}px");
            styleBuilder = styleBuilder.AddStyle(ListStyle);
            return styleBuilder.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Dropdown>(0);
        __builder.AddComponentParameter(1, "Class", (System.String)(Class));
        __builder.AddComponentParameter(2, "IsOpen", (System.Boolean)(IsOpen));
        // Re-wraps the parent's callback with this component as receiver, so when Dropdown reports
        // an open or close, the parent's handler runs and this component re-renders as well.
        __builder.AddComponentParameter(3, "IsOpenChanged", (Microsoft.AspNetCore.Components.EventCallback<System.Boolean>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, IsOpenChanged)));
        __builder.AddComponentParameter(4, "AnchorOrigin", (MudBlazor.Origin)(AnchorOrigin));
        __builder.AddComponentParameter(5, "TransformOrigin", (MudBlazor.Origin)(TransformOrigin));
        __builder.AddComponentParameter(6, "RelativeWidth", (System.Boolean)(RelativeWidth));
        __builder.AddComponentParameter(7, "OverflowBehavior", (MudBlazor.OverflowBehavior)(OverflowBehavior));
        __builder.AddAttribute(8, "Activator", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(9, Activator);
        }
        ));
        // The popover content is a CommandMenu whose items are the caller's MenuItems, styled by
        // DerivedListStyle and classed by MenuClass rather than Class, which applies to the outer
        // Dropdown.
        __builder.AddAttribute(10, "Content", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<CommandMenu>(11);
            __builder2.AddComponentParameter(12, "IsWizardStyle", (System.Boolean)(IsWizardStyle));
            __builder2.AddComponentParameter(13, "Style", (System.String)(DerivedListStyle));
            __builder2.AddComponentParameter(14, "Class", (System.String)(MenuClass));
            __builder2.AddComponentParameter(15, "HasDividers", (System.Boolean)(HasDividers));
            __builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(17, MenuItems);
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
