/*
 * Shows a paywall notice inside an EmptyBaseDialog that has no close icon, ignores backdrop clicks
 * and is given ZIndex 500. The notice holds an alert icon in a circle, the caller's Title and
 * Subtitle, and a centred row with a secondary and a primary button. Both buttons open a page in a
 * new browser tab by calling the browser's global open function through the injected IJSRuntime:
 * the first goes to LearnMoreUrl, the second to Links.ContactUs. Visibility comes in as IsVisible,
 * and a change reported by the inner dialog is stored back into this component's own IsVisible,
 * which re-renders it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Dialogs;

public class FeaturePaywallDialog : ComponentBase
{
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public string Title { get; set; }
    [Parameter] public string Subtitle { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public string LearnMoreUrl { get; set; }

    /// <summary>
    /// InvokeAsync with "open", a URL and "_blank" runs window.open in the browser. The returned
    /// task is discarded, so the handler finishes before the call completes and any interop error
    /// is not observed here.
    /// </summary>
    private void LearnMoreClicked() => JsRuntime.InvokeAsync<object>("open", LearnMoreUrl, "_blank");
    private void ContactUsClicked() => JsRuntime.InvokeAsync<object>("open", Links.ContactUs, "_blank");

    /// <summary>
    /// The framework sets this when it creates the component, before any click handler can run.
    /// </summary>
    [Inject] private IJSRuntime JsRuntime { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EmptyBaseDialog>(0);
        builder.AddComponentParameter(1, "HasCloseIcon", false);
        builder.AddComponentParameter(2, "DisableBackdropClick", true);
        builder.AddComponentParameter(3, "ZIndex", 500);
        builder.AddComponentParameter(4, "IsVisible", IsVisible);
        builder.AddComponentParameter(5, "IsVisibleChanged",
            EventCallback.Factory.Create<bool>(this, value => IsVisible = value));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "feature-paywall-main");

            // The inner div groups the icon and both texts, keeping them apart from the button
            // row, which is its sibling inside feature-paywall-main.
            content.OpenElement(10, "div");
            content.AddAttribute(11, "class", "feature-paywall-content");

            content.OpenComponent<IconCircle>(13);
            content.AddComponentParameter(14, "Icon", "icon-alert-triangle");
            content.AddComponentParameter(15, "Size", 55);
            content.AddComponentParameter(16, "CircleColor", "var(--web-grass-100)");
            content.AddComponentParameter(17, "IconColor", "var(--web-grass)");
            content.CloseComponent();

            content.OpenComponent<BrirobexText>(19);
            content.AddComponentParameter(20, "Size", FontSize.Medium);
            content.AddComponentParameter(21, "Weight", FontWeight.ExtraBold);
            content.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, Title)));
            content.CloseComponent();

            content.OpenComponent<BrirobexText>(25);
            content.AddComponentParameter(26, "Size", FontSize.Small);
            content.AddComponentParameter(27, "Weight", FontWeight.Regular);
            content.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, Subtitle)));
            content.CloseComponent();

            content.CloseElement();

            content.OpenComponent<MudStack>(31);
            content.AddComponentParameter(32, "Row", true);
            content.AddComponentParameter(33, "Justify", (Justify?)Justify.Center);
            // This fragment renders inside the MudStack, which lays both buttons out in one
            // centred row.
            content.AddAttribute(34, "ChildContent", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<BrirobexButton>(35);
                buttons.AddComponentParameter(36, "Type", ButtonType.Secondary);
                // LearnMoreClicked takes no arguments, so it is adapted to the MouseEventArgs
                // callback and ignores the click details.
                buttons.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LearnMoreClicked));
                buttons.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, Resource.LearnMore)));
                buttons.CloseComponent();

                buttons.OpenComponent<BrirobexButton>(41);
                buttons.AddComponentParameter(42, "Type", ButtonType.Primary);
                buttons.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ContactUsClicked));
                buttons.AddAttribute(44, "ChildContent", (RenderFragment)(text => text.AddContent(45, Resource.ContactUs)));
                buttons.CloseComponent();
            }));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
