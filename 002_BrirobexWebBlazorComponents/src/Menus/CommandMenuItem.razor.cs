/*
 * Renders one dropdown or command-menu row as a full-width MudButton inside an id-carrying div.
 * State flags become CSS modifier classes, and the row shows Content if given, otherwise
 * ChildContent, plus an optional Actions group. A click runs the caller's OnClick and then, when
 * AutoClose is set and the item sits inside a cascaded Dropdown, closes that dropdown. Readonly
 * disables the button without adding the disabled styling.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Dropdowns;


namespace Brirobex.WebBlazor.Components.Menus;

public class CommandMenuItem : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public RenderFragment Content { get; set; }
    [Parameter] public RenderFragment Actions { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Selected { get; set; }
    [Parameter] public bool Readonly { get; set; }
    [Parameter] public bool Focused { get; set; }
    [Parameter] public bool Destructive { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter] public string Icon { get; set; }
    [Parameter] public string Style { get; set; }
    [Parameter] public bool AutoClose { get; set; }
    [Parameter] public string Id { get; set; }

    [Parameter] public string Href { get; set; }
    [Parameter] public string Target { get; set; }
    [Parameter] public string GapClass { get; set; } = "gap-1";
    [Parameter] public bool JustifySpaceBetween { get; set; } = true;
    [Parameter] public string TextClass { get; set; } = "text-grey-900";

    /// <summary>
    /// This is null when the item is not rendered inside a Dropdown's cascade, which is why Clicked
    /// checks it before closing.
    /// </summary>
    [CascadingParameter] public Dropdown ParentDropdown { get; set; }

    private const string DropdownBaseClasses = "dropdown-list-item mud-typography-body1";
    private string DropdownDisabledClass => Disabled ? "is-disabled" : string.Empty;
    private string DropdownDestructiveClass => Destructive ? "is-destructive" : string.Empty;
    private string DropdownSelectedClass => Selected ? "is-selected" : string.Empty;
    private string DropdownFocusedClass => Focused ? "is-focused" : string.Empty;
    /// <summary>
    /// Unset flags leave empty slots, so spacing varies. For example, Disabled and Selected give
    /// "dropdown-list-item mud-typography-body1 is-disabled  is-selected ".
    /// </summary>
    private string DropdownClasses => $"{DropdownBaseClasses} {DropdownDisabledClass} {DropdownDestructiveClass} {DropdownSelectedClass} {DropdownFocusedClass}";

    private string ContentContainer
    {
        get
        {
            // With the defaults, this produces "d-flex align-center w100 body-1 gap-1
            // justify-space-between", which pushes Actions to the far end of the row.
            var cssBuilder = new CssBuilder("d-flex align-center w100 body-1");
            cssBuilder.AddClass(GapClass);
            cssBuilder.AddClass("justify-space-between", JustifySpaceBetween);

            return cssBuilder.Build();
        }
    }

    private void Clicked()
    {
        // Checking HasDelegate skips the invocation when no handler was bound.
        if (OnClick.HasDelegate)
        {
            OnClick.InvokeAsync();
        }

        if (AutoClose && ParentDropdown is not null)
        {
            // The dropdown is closed by setting its IsOpen property directly.
            ParentDropdown.IsOpen = false;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);

        builder.OpenComponent<MudBlazor.MudButton>(2);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clicked));
        // Readonly blocks clicks just like Disabled, but only Disabled adds the "is-disabled"
        // class, so a readonly item keeps its normal look.
        builder.AddComponentParameter(4, "Disabled", Disabled || Readonly);
        builder.AddComponentParameter(5, "FullWidth", true);
        builder.AddComponentParameter(6, "Class", $"{DropdownClasses} {TextClass}");
        builder.AddComponentParameter(7, "StartIcon", Icon);
        builder.AddComponentParameter(8, "Style", Style);
        builder.AddComponentParameter(9, "Href", Href);
        builder.AddComponentParameter(10, "Target", Target);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(12, "div");
            content.AddAttribute(13, "class", ContentContainer);
            // Content takes priority over ChildContent when both are supplied.
            content.AddContent(14, Content ?? ChildContent);

            // The actions wrapper is emitted only when Actions is set, so items without actions
            // have no empty trailing div.
            if (Actions is not null)
            {
                content.OpenElement(15, "div");
                content.AddAttribute(16, "class", "d-flex gap-1 align-center");
                content.AddContent(17, Actions);
                content.CloseElement();
            }

            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
