/*
 * Builds the root component tree: the theme, dialog, snackbar and popover providers, the error
 * toast and tracking components, and then a router. The router renders each matched page in
 * MainLayout with a canonical link in the page head, or shows a 404 page in the same layout when
 * no route matches. On initialization it creates and initializes the interop wrapper and passes it
 * the logged-in user. Only after that does it subscribe to user changes, so each later change goes
 * to the same wrapper through Identify.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.ErrorHandling;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Themes;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client;

public class App : ComponentBase
{
    #region Fields

    /// <summary>
    /// Assigned in OnInitializedAsync before the user-change handler is attached, so OnUserChanged
    /// never runs before the wrapper is set.
    /// </summary>
    private InitializePendoWrapper _pendoWrapper;

    #endregion Fields

    #region Dependencies

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private ISettings Settings { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    #endregion Dependencies

    #region Methods

    /// <summary>
    /// The integer passed to each Open or Add call is that frame's sequence number; it is a
    /// constant per call site so renders can be matched frame by frame.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudThemeProvider>(0);
        builder.AddComponentParameter(1, "Theme", ThemeManager.MainTheme);
        builder.CloseComponent();

        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();

        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();

        builder.OpenComponent<MudPopoverProvider>(24);
        builder.CloseComponent();

        builder.OpenComponent<ErrorResponseToast>(4);
        builder.CloseComponent();

        builder.OpenComponent<SegmentTracking>(5);
        builder.CloseComponent();

        builder.OpenComponent<ChatBotRefresher>(6);
        builder.CloseComponent();

        builder.OpenComponent<Router>(7);
        builder.AddComponentParameter(8, "AppAssembly", typeof(Program).Assembly);
        builder.AddComponentParameter(9, "PreferExactMatches", true);
        // Found takes the matched RouteData and returns content that first writes the head link
        // and then renders the page view.
        builder.AddComponentParameter(10, "Found", (RenderFragment<RouteData>)(routeData => found =>
        {
            found.OpenComponent<HeadContent>(11);
            found.AddComponentParameter(12, "ChildContent", (RenderFragment)(head =>
            {
                head.OpenElement(13, "link");
                head.AddAttribute(14, "rel", "canonical");
                head.AddAttribute(15, "href", NavigationManager.ToAbsoluteUri(NavigationManager.ToAbsoluteUri(NavigationManager.Uri).AbsolutePath));
                head.CloseElement();
            }));
            found.CloseComponent();

            found.OpenComponent<RouteView>(16);
            found.AddComponentParameter(17, "RouteData", routeData);
            // Pages that declare no layout of their own render inside MainLayout.
            found.AddComponentParameter(18, "DefaultLayout", typeof(MainLayout));
            found.CloseComponent();
        }));
        // Unmatched addresses keep the same layout, with ErrorPage404 as the body.
        builder.AddComponentParameter(19, "NotFound", (RenderFragment)(notFound =>
        {
            notFound.OpenComponent<LayoutView>(20);
            notFound.AddComponentParameter(21, "Layout", typeof(MainLayout));
            notFound.AddComponentParameter(22, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<ErrorPage404>(23);
                content.CloseComponent();
            }));
            notFound.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // Settings.Environment is handed to the wrapper, and Init is awaited before the user is
        // passed in below.
        _pendoWrapper = new InitializePendoWrapper(JsRuntime, Settings.Environment);
        await _pendoWrapper.Init();

        UserInfoDto user = await UserService.GetLoggedInUserAsync(false);
        await _pendoWrapper.InitializePendo(user);

        // Removing the handler before adding it leaves at most one subscription if this runs again
        // on the same instance, so each change triggers one Identify call.
        UserService.UserChanged -= OnUserChanged;
        UserService.UserChanged += OnUserChanged;
    }

    private void OnUserChanged(object sender, UserInfoDto user)
    {
        // The event handler returns void, so the Identify task is not awaited here and is handed
        // to FireForgetSafely instead.
        _pendoWrapper.Identify(user).FireForgetSafely(null);
    }

    #endregion Methods
}
