/*
 * Renders the top header bar: a profile summary built from parameters passed straight through to
 * ProfileInfo, a help icon linking to an external page in a new tab, and, on narrower screens, a
 * menu button beside the logo. The menu button forwards clicks to the parent's ToggleDrawer
 * callback, so the parent owns the drawer state and this bar keeps none of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Brand;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Nav;

public class HeaderNavBar : ComponentBase
{
    /// <summary>
    /// Valueless attribute put on each element this component renders so that stylesheet rules
    /// scoped to it match; elements rendered by child components don't receive it.
    /// </summary>
    private const string CssScope = "b-dzjugxuvxm";
    private const string IconColorStyle = "color: var(--web-gray-25)";
    /// <summary>
    /// SVG markup passed as the menu button's Icon and rendered inline instead of a named icon
    /// class.
    /// </summary>
    private const string MenuIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>";

    [Parameter] public Models.UserProfileModel UserModel { get; set; }
    [Parameter] public long? CompanyId { get; set; }
    [Parameter] public string CompanyName { get; set; }
    [Parameter] public bool IsCompanyAdmin { get; set; }
    [Parameter] public bool IsActiveCompanyOsi { get; set; }
    [Parameter] public EventCallback ToggleDrawer { get; set; }

    /// <summary>
    /// Sequence numbers are fixed literals in source order, and the diff between renders matches
    /// frames by them, so a new element needs new literal numbers rather than numbers computed at
    /// run time.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "header-nav-bar pr-8 no-print");
        builder.AddAttribute(2, CssScope);

        builder.OpenComponent<ProfileInfo>(3);
        builder.AddComponentParameter(4, "User", UserModel);
        builder.AddComponentParameter(5, "CompanyId", CompanyId);
        builder.AddComponentParameter(6, "CompanyName", CompanyName);
        builder.AddComponentParameter(7, "IsCompanyAdmin", IsCompanyAdmin);
        builder.AddComponentParameter(8, "IsActiveCompanyOsi", IsActiveCompanyOsi);
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\r\n    ");

        builder.OpenElement(10, "a");
        builder.AddAttribute(11, "href", Links.AboutBrirobex);
        builder.AddAttribute(12, "target", "_blank");
        builder.AddAttribute(13, CssScope);
        builder.OpenComponent<MudIconButton>(14);
        builder.AddComponentParameter(15, "Icon", "icon-help-circle");
        builder.AddComponentParameter(16, "Style", IconColorStyle);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n    ");

        builder.OpenElement(18, "div");
        // d-lg-none hides this wrapper at the large breakpoint and up, so the menu button and
        // centered logo appear only on narrower screens.
        builder.AddAttribute(19, "class", "d-lg-none d-flex flex-grow-1 justify-space-between");
        builder.AddAttribute(20, CssScope);
        builder.OpenComponent<MudIconButton>(21);
        builder.AddComponentParameter(22, "Icon", MenuIcon);
        builder.AddComponentParameter(23, "Edge", Edge.Start);
        // Wraps the parameterless ToggleDrawer in a MouseEventArgs-typed callback because OnClick
        // expects one; the click arguments are dropped.
        builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleDrawer));
        builder.AddComponentParameter(25, "Style", IconColorStyle);
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\r\n        ");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "Style", "margin: auto");
        builder.AddAttribute(29, CssScope);
        builder.OpenComponent<LinkLogo>(30);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
