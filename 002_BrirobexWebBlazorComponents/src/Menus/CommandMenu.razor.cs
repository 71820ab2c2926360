/*
 * Renders a div container for menu items with class "command-menu" plus modifier classes for
 * horizontal orientation, wizard styling and dividers, followed by any caller Class. ChildContent
 * is placed inside unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;
using MudBlazor.Utilities;
using Orientation = Brirobex.WebBlazor.Components.Enums.Orientation;


namespace Brirobex.WebBlazor.Components.Menus;

public class CommandMenu : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public bool IsWizardStyle { get; set; }
    [Parameter] public string Style { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public Orientation Orientation { get; set; }
    [Parameter] public bool HasDividers { get; set; }
    private string DerivedClass
    {
        get
        {
            // For example, Horizontal with HasDividers gives "command-menu is-horizontal
            // has-dividers".
            var builder = new CssBuilder("command-menu")
                .AddClass("is-horizontal", Orientation == Orientation.Horizontal)
                .AddClass("is-wizard-style-menu", IsWizardStyle)
                .AddClass("has-dividers", HasDividers);

            return builder.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The caller's Class is appended after the derived classes. A null Class leaves only a
        // trailing space.
        builder.AddAttribute(1, "class", $"{DerivedClass} {Class}");
        builder.AddAttribute(2, "style", Style);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
