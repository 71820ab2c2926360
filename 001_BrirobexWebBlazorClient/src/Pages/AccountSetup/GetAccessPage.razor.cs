/*
 * Renders the anonymous get-access page as a hand-built render tree: a heading block, a sign-up
 * form, a background pattern, a contact block and a strip of logos. On initialization it sends a
 * visitor who is already signed in to the home page. Otherwise it starts a viewport watcher
 * through JS interop, and the watcher's callback sets `_isMobile` and re-renders the page. The
 * sign-up form appears only after that setup finishes. It then renders in exactly one of two
 * slots, the top-section slot or the bottom-section slot, chosen by `_isMobile`.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.Account;
using Brirobex.WebBlazor.Components.Brand;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Enums;
using BriroBex.Portable.Common.Extensions;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;


namespace Brirobex.WebBlazor.Client.Pages.AccountSetup;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/get-access")]
public class GetAccessPage : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on every plain element so the component's isolated CSS
    /// selectors match them; it has to agree with the scope id the stylesheet is built with, or
    /// those styles stop applying.
    /// </summary>
    private const string ScopeId = "b-57ch9wewr1";
    /// <summary>
    /// Target of the contact button; it is passed to NavigateTo as an absolute address, so
    /// following it leaves the app.
    /// </summary>
    private const string ContactUsUrl = "https://www.vendor.example/contact-us";

    private readonly TaskCompletionSource<bool> _doneLoading = new TaskCompletionSource<bool>();

#nullable disable
    /// <summary>
    /// Bound from the "referral" query-string key when the page is routed to.
    /// </summary>
    [Parameter, SupplyParameterFromQuery(Name = "referral")]
    public string Referral { get; set; }
    [Inject]
    private IJSRuntime Js { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IUserService UserService { get; set; }
#nullable enable

    /// <summary>
    /// Created in OnInitializedAsync only for anonymous visitors; it stays null when the visitor
    /// was redirected home.
    /// </summary>
    private ViewportSizeCheckingWrapper? _viewportSizeCheckingWrapper;
    /// <summary>
    /// Stays false until the viewport watcher's Init has been awaited, so neither form slot renders
    /// before the layout mode is known.
    /// </summary>
    private bool _initialLoadDone;
    /// <summary>
    /// Written only by the viewport callback; it decides which slot hosts the form and is false
    /// until the callback says otherwise.
    /// </summary>
    private bool _isMobile;
    /// <summary>
    /// Shared by both slots; because at most one slot renders the form at a time, the id occurs
    /// once in the page.
    /// </summary>
    private static string FormId => "trial-email-form";

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders.
    /// Helpers receive a start number, and the literals after each call skip the range that helper
    /// consumes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page-content");
        builder.AddAttribute(2, ScopeId);

        // Top section: headings and the desktop sign-up form
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "top-section");
        builder.AddAttribute(5, ScopeId);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "top-left-content");
        builder.AddAttribute(8, ScopeId);

        builder.OpenComponent<Logo>(9);
        builder.AddComponentParameter(10, "Class", "logo");
        builder.AddComponentParameter(11, "ShowEnv", false);
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n            ");

        builder.OpenComponent<BrirobexText>(13);
        builder.AddComponentParameter(14, "Color", (FontColor?)FontColor.White);
        builder.AddComponentParameter(15, "Size", FontSize.DisplayLg);
        builder.AddComponentParameter(16, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(17, "Class", "main-header");
        builder.AddComponentParameter(18, "Responsive", true);
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(20, Resource.GetFullAccess)));
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\r\n            ");

        builder.OpenComponent<BrirobexText>(22);
        builder.AddComponentParameter(23, "Color", (FontColor?)FontColor.White);
        builder.AddComponentParameter(24, "Size", FontSize.TextXl);
        builder.AddComponentParameter(25, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(26, "Responsive", true);
        builder.AddAttribute(27, "ChildContent", (RenderFragment)(content => content.AddContent(28, Resource.TryItOutYourself)));
        builder.CloseComponent();
        builder.AddMarkupContent(29, "\r\n            ");

        builder.OpenComponent<BrirobexText>(30);
        builder.AddComponentParameter(31, "Color", (FontColor?)FontColor.White);
        builder.AddComponentParameter(32, "Size", FontSize.TextMd);
        builder.AddComponentParameter(33, "Responsive", true);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, Resource.GetFullAccessToTryFeaturesDescription)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.AddMarkupContent(36, "\r\n        ");

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "sign-up-form");
        builder.AddAttribute(39, ScopeId);
        // Once initial load is done, exactly one of this check and the mobile check below is true,
        // so the form exists once; before that both are false.
        if (_initialLoadDone && !_isMobile)
        {
            // Consumes 40 and 41 (the component and its FormId parameter), which is why the next
            // literal is 42.
            AddSignInForm(builder, 40);
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(42, "\r\n    ");

        // Background pattern
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "pattern-container");
        builder.AddAttribute(45, ScopeId);
        builder.OpenElement(46, "img");
        // GetAccessPattern is a pair: Item1 is the image source and Item2 its alt text.
        builder.AddAttribute(47, "src", ImagePath.GetAccessPattern.Item1);
        builder.AddAttribute(48, "alt", ImagePath.GetAccessPattern.Item2);
        builder.AddAttribute(49, "class", "pattern-image");
        builder.AddAttribute(50, ScopeId);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n    ");

        // Bottom section: mobile sign-up form, contact block and logo strip
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "bottom-section");
        builder.AddAttribute(54, ScopeId);

        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "mobile-sign-up-form");
        builder.AddAttribute(57, ScopeId);
        if (_initialLoadDone && _isMobile)
        {
            // Consumes 58 and 59, so the following markup starts at 60.
            AddSignInForm(builder, 58);
        }
        builder.CloseElement();
        builder.AddMarkupContent(60, "\r\n        ");

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "bottom-content-container");
        builder.AddAttribute(63, ScopeId);

        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "bottom-left-content");
        builder.AddAttribute(66, ScopeId);

        builder.OpenComponent<SquareFeatureIcon>(67);
        builder.AddComponentParameter(68, "Icon", "icon-phone-call-01");
        builder.AddComponentParameter(69, "BackgroundColor", WebColor.White);
        builder.AddComponentParameter(70, "BorderColor", WebColor.Primary);
        builder.AddComponentParameter(71, "Color", WebColor.Primary);
        builder.AddComponentParameter(72, "HasBorder", true);
        builder.AddComponentParameter(73, "HasShadow", true);
        builder.AddComponentParameter(74, "Style", "padding: 12px;");
        builder.CloseComponent();
        builder.AddMarkupContent(75, "\r\n                ");

        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "contact-us-container");
        builder.AddAttribute(78, ScopeId);

        builder.OpenComponent<BrirobexText>(79);
        builder.AddComponentParameter(80, "Weight", FontWeight.SemiBold);
        builder.AddComponentParameter(81, "Size", FontSize.TextMd);
        builder.AddComponentParameter(82, "Color", (FontColor?)FontColor.Gray900);
        builder.AddAttribute(83, "ChildContent", (RenderFragment)(content => content.AddContent(84, Resource.TalkToATeamMember)));
        builder.CloseComponent();
        builder.AddMarkupContent(85, "\r\n                    ");

        builder.OpenComponent<BrirobexText>(86);
        builder.AddComponentParameter(87, "Color", (FontColor?)FontColor.Gray600);
        builder.AddComponentParameter(88, "Size", FontSize.TextSm);
        builder.AddAttribute(89, "ChildContent", (RenderFragment)(content => content.AddContent(90, Resource.TalkToATeamMemberDescription)));
        builder.CloseComponent();
        builder.AddMarkupContent(91, "\r\n                    ");

        builder.OpenComponent<BrirobexButton>(92);
        // The lambda ignores the mouse event arguments and simply navigates to the contact
        // address.
        builder.AddComponentParameter(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(ContactUsUrl)));
        builder.AddComponentParameter(94, "Class", "mt-4");
        builder.AddComponentParameter(95, "Type", ButtonType.Secondary);
        // The label is lowercased first and then passed through Capitalize.
        builder.AddAttribute(96, "ChildContent", (RenderFragment)(content => content.AddContent(97, Resource.ContactUs.ToLower().Capitalize())));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(98, "\r\n        ");

        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "logo-container");
        builder.AddAttribute(101, ScopeId);
        // The first copy consumes 102 to 109 (div, class, scope attribute and the five per-logo
        // slots), hence the markup at 110 and the second copy at 111 to 118; both copies are
        // identical.
        AddScrollingLogos(builder, 102);
        builder.AddMarkupContent(110, "\r\n            ");
        AddScrollingLogos(builder, 111);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Opens the form component and sets its FormId, consuming sequence and sequence+1; callers
    /// must leave both numbers unused.
    /// </summary>
    private static void AddSignInForm(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenComponent<GetAccessSignInForm>(sequence);
        builder.AddComponentParameter(sequence + 1, "FormId", FormId);
        builder.CloseComponent();
    }

    private static void AddScrollingLogos(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "scrolling-content");
        builder.AddAttribute(sequence + 2, ScopeId);
        // Every logo reuses sequence+3 to sequence+7, which Blazor permits inside a loop; the
        // frames of each iteration are compared by position.
        foreach (var (source, altText) in ImagePath.GetAllLogos())
        {
            builder.OpenElement(sequence + 3, "img");
            builder.AddAttribute(sequence + 4, "class", "logo-img");
            builder.AddAttribute(sequence + 5, "src", source);
            builder.AddAttribute(sequence + 6, "alt", altText);
            builder.AddAttribute(sequence + 7, ScopeId);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // A non-null result means the visitor is already signed in.
        var loggedInUser = await UserService.GetLoggedInUserAsync(false);
        if (loggedInUser is not null)
        {
            // Returns before the watcher is created, so _initialLoadDone stays false and no form
            // renders while the navigation happens.
            NavigationManager.NavigateToHome();
            return;
        }

        // Gives the watcher the JS runtime, a width string and the callback; the handler calls
        // StateHasChanged itself because it is invoked through the wrapper rather than by a Blazor
        // event handler.
        _viewportSizeCheckingWrapper = new (Js, "63.99rem", HandleViewportWidthChange);
        await _viewportSizeCheckingWrapper.Init();

        _doneLoading.TrySetResult(true);
        // Set only after Init has been awaited; the render that follows then shows the form in the
        // slot chosen by _isMobile.
        _initialLoadDone = true;
    }

    /// <summary>
    /// Stores the new mode and requests a re-render. This moves the form between the top-section
    /// slot and the bottom-section slot.
    /// </summary>
    private void HandleViewportWidthChange(bool isMobile)
    {
        _isMobile = isMobile;
        StateHasChanged();
    }
}
