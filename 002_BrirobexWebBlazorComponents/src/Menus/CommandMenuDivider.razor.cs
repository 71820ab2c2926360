/*
 * Renders an hr with class "command-menu-divider", adding "is-vertical" for vertical orientation
 * and "is-full-size" when Expand is set. With the defaults, horizontal and expanded, the class is
 * "command-menu-divider is-full-size".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Enums;
using MudBlazor.Utilities;
using Orientation = Brirobex.WebBlazor.Components.Enums.Orientation;


namespace Brirobex.WebBlazor.Components.Menus;

public class CommandMenuDivider : ComponentBase
{
    [Parameter] public Orientation Orientation { get; set; } = Orientation.Horizontal;
    [Parameter] public bool Expand { get; set; } = true;
    private string DerivedClass
    {
        get
        {
            var cssClasses = new CssBuilder("command-menu-divider")
                .AddClass("is-vertical", Orientation == Orientation.Vertical)
                .AddClass("is-full-size", Expand);

            return cssClasses.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "hr");
        builder.AddAttribute(1, "class", DerivedClass);
        builder.CloseElement();
    }
}
