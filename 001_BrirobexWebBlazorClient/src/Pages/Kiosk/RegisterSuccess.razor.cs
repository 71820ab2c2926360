/*
 * Kiosk page shown after a visitor finishes registering. Inside the kiosk layout and KioskTemplate
 * it shows a confirmation image, a heading and a message, plus a footer button that leads on to
 * check-in. PropertyId and AuthCode come from the route and go both to the template and into the
 * check-in URL. The only state is _navigatingNext, which NavigateNext sets on click so the button
 * renders as loading while the browser moves on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services.Kiosk;
using Brirobex.WebBlazor.Components.Templates;

namespace Brirobex.WebBlazor.Client.Pages.Kiosk;

/// <summary>
/// All four routes bind the same PropertyId and AuthCode segments. This makes the page reachable
/// under both the kiosk and checkin prefixes, in the slash-separated form and in the
/// RegisterSuccess form.
/// </summary>
[Layout(typeof(Layouts.KioskLayout))]
[Route("/kiosk/{PropertyId:long}/{AuthCode}/register/success")]
[Route("/checkin/{PropertyId:long}/{AuthCode}/register/success")]
[Route("/Kiosk/{PropertyId:long}/{AuthCode}/RegisterSuccess")]
[Route("/CheckIn/{PropertyId:long}/{AuthCode}/RegisterSuccess")]
public class RegisterSuccess : ComponentBase
{
    [Parameter] public long PropertyId { get; set; }
    [Parameter] public string AuthCode { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IKioskService KioskService { get; set; }

    /// <summary>
    /// Never reset, because it only becomes true when the user is already navigating away from this
    /// page.
    /// </summary>
    private bool _navigatingNext;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "height: 100%");

        builder.OpenComponent<KioskTemplate>(2);
        builder.AddComponentParameter(3, "PropertyId", PropertyId);
        builder.AddComponentParameter(4, "AuthCode", AuthCode);
        // Passes 120 as a nullable int under KioskSecondsBeforeAutoRedirect.
        builder.AddComponentParameter(5, "KioskSecondsBeforeAutoRedirect", (int?)120);
        builder.AddAttribute(6, "Body", (RenderFragment)(body =>
        {
            body.OpenComponent<MudBlazor.MudContainer>(7);
            body.AddComponentParameter(8, "Class", "main-content d-flex");
            body.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(10, "img");
                content.AddAttribute(11, "src", "_content/Brirobex.WebBlazor.Components/images/Brirobex_phone_tick.svg");
                content.AddAttribute(12, "class", "main-img");
                content.AddAttribute(13, "alt", Resource.RegistrationComplete);
                content.CloseElement();

                content.OpenComponent<MudBlazor.MudText>(14);
                content.AddComponentParameter(15, "Class", "header");
                content.AddComponentParameter(16, "Color", MudBlazor.Color.Primary);
                content.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(18, Resource.RegistrationComplete);
                }));
                content.CloseComponent();

                content.OpenComponent<MudBlazor.MudText>(19);
                content.AddComponentParameter(20, "Class", "body");
                content.AddAttribute(21, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(22, Resource.NowYoureRegistered);
                    text.OpenElement(23, "br");
                    text.CloseElement();
                    text.AddContent(24, Resource.YouCanNowCheckInAtAnyProp);
                }));
                content.CloseComponent();
            }));
            body.CloseComponent();
        }));
        builder.AddAttribute(25, "FooterRight", (RenderFragment)(footer =>
        {
            footer.OpenComponent<KioskFooterButton>(26);
            footer.AddComponentParameter(27, "Color", KioskButtonColor.Primary);
            footer.AddComponentParameter(28, "IconEnd", "icon-chevron-right");
            footer.AddComponentParameter(29, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateNext));
            footer.AddComponentParameter(30, "Text", Resource.CheckIn);
            footer.AddComponentParameter(31, "Loading", _navigatingNext);
            footer.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// The URL prefix comes from KioskService.BaseUrl, not from the prefix the user arrived on. For
    /// example, PropertyId 7, AuthCode "ab12" and a BaseUrl of "kiosk" give
    /// "/kiosk/7/ab12/checkin". The flag is set first so the re-render after this click handler
    /// shows the button loading.
    /// </summary>
    private void NavigateNext()
    {
        _navigatingNext = true;
        NavigationManager.NavigateTo($"/{KioskService.BaseUrl}/{PropertyId}/{AuthCode}/checkin");
    }
}
