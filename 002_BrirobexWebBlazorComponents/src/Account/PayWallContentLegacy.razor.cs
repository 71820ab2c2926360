using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Account;

/// <summary>
/// A temporary page for paywalling content until we have our regular paywall content
/// </summary>
public class PayWallContentLegacy : ComponentBase
{
    /// <summary>
    /// Scope attribute added to each element so that the component's scoped CSS applies. It must
    /// match the generated scope for the stylesheet, or the styling is lost.
    /// </summary>
    private const string CssScope = "b-312ptuuoe9";

    /// <summary>
    /// A header to be displayed on the title of the paywall
    /// </summary>
    [Parameter]
    public string Header { get; set; }

    /// <summary>
    /// The text of the button at the bottom of the paywall window
    /// </summary>
    [Parameter]
    public string ButtonText { get; set; }
        
    /// <summary>
    /// A callback to call when the button is clicked
    /// </summary>
    [Parameter]
    public EventCallback OnButtonClick { get; set; }

    /// <summary>
    /// The optional link that the button should link to
    /// </summary>
    [Parameter]
    public string Href { get; set; }
        
    /// <summary>
    /// Indicates whether we want to show an image rather than an icon
    /// </summary>
    [Parameter]
    public bool UseImage { get; set; }

    /// <summary>
    /// The body text of the page
    /// </summary>
    [Parameter]
    public string BodyText { get; set; } = Resource.PaywallContentBody;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-center");
        builder.AddAttribute(2, CssScope);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "px-7 py-6 d-flex flex-column justify-center gap-3 paywall-content-main");
        builder.AddAttribute(5, CssScope);

        if (UseImage)
        {
            // Raw markup skips the renderer's attribute handling, so the scope attribute has to be
            // joined into the tag string by hand.
            builder.AddMarkupContent(6, "<img src=\"_content/Brirobex.WebBlazor.Components/images/kiosk_pay_wall.png\" " + CssScope + ">");
        }
        else
        {
            builder.OpenComponent<FeatureIcon>(7);
            builder.AddComponentParameter(8, "Icon", "icon-lightning-01");
            builder.AddComponentParameter(9, "Style", "align-self: center;");
            builder.AddComponentParameter(10, "Class", "mb-2");
            builder.CloseComponent();
        }

        builder.OpenComponent<MudText>(11);
        builder.AddComponentParameter(12, "Typo", Typo.subtitle1);
        builder.AddComponentParameter(13, "Color", Color.Dark);
        builder.AddComponentParameter(14, "Class", "paywall-content-header");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, Header)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(18);
        builder.AddComponentParameter(19, "Typo", Typo.body1);
        builder.AddComponentParameter(20, "Class", "paywall-content-body pb-5");
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(content => content.AddContent(22, BodyText)));
        builder.CloseComponent();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "d-flex flex-row justify-center");
        builder.AddAttribute(26, CssScope);
        builder.OpenComponent<BrirobexButton>(27);
        // Wraps the parent callback to accept MouseEventArgs. An unset OnButtonClick does nothing
        // when invoked, so Href alone can drive the button.
        builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnButtonClick));
        builder.AddComponentParameter(29, "Href", Href);
        builder.AddComponentParameter(30, "Type", Enums.ButtonType.Primary);
        builder.AddComponentParameter(31, "Size", Enums.ButtonSize.Xl);
        builder.AddComponentParameter(32, "FullWidth", true);
        builder.AddAttribute(33, "ChildContent", (RenderFragment)(content => content.AddContent(34, ButtonText)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
