/*
 * Renders a square single-sign-on button: a tertiary, small BrirobexButton that links to a route
 * under /api/ and shows a 25×25 logo from this library's static images folder. All four parameters
 * go straight into the render tree, and Text becomes the button's title tooltip rather than
 * visible text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Account;

public class SsoButtonBase : ComponentBase
{
    [Parameter]
    public string ApiRoute { get; set; }

    [Parameter]
    public string LogoImagePath { get; set; }

    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Built anew on every read, so each render passes a fresh dictionary that carries the current
    /// Text as the HTML title attribute.
    /// </summary>
    Dictionary<string, object> Attributes => new()
    {
        { "title", Text }
    };


    [Inject]
    IJSRuntime JsRuntime { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // String concatenation treats a null ApiRoute as empty, giving "/api/"; any slashes or
        // query text in ApiRoute pass through unchanged.
        string href = "/api/" + ApiRoute;
        string logoSrc = "/_content/Brirobex.WebBlazor.Components/images/" + LogoImagePath;

        builder.OpenComponent<BrirobexButton>(0);
        builder.AddComponentParameter(1, "Type", ButtonType.Tertiary);
        builder.AddComponentParameter(2, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(3, "Href", href);
        builder.AddComponentParameter(4, "UserAttributes", Attributes);
        builder.AddComponentParameter(5, "Disabled", Disabled);
        builder.AddComponentParameter(6, "ButtonStyle", "width: 58px; height: 58px; border-radius: 8px;");
        // The logo is supplied as the button's ChildContent fragment, so it renders inside the
        // button.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(childBuilder =>
        {
            childBuilder.OpenComponent<MudImage>(8);
            childBuilder.AddComponentParameter(9, "Src", logoSrc);
            childBuilder.AddComponentParameter(10, "Width", (int?)25);
            childBuilder.AddComponentParameter(11, "Height", (int?)25);
            childBuilder.AddComponentParameter(12, "Style", "vertical-align: top;");
            childBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
