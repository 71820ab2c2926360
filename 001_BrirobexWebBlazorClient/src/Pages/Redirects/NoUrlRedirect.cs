/*
 * Handles the root and classic root routes by showing a splash screen. It then sends the user to
 * whatever landing page the nav menu service picks for them. If no user comes back, it refreshes
 * the authentication state and asks again once before treating it as a server failure.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Auth;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.User;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Layout(typeof(EmptyLayout))]
[Route("/")]
[Route("/classic/")]
public class NoUrlRedirect: ComponentBase
{
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    
    [Inject]
    private INavMenuService NavMenuService { get; set; } = null!;
    
    [Inject]
    private IUserService UserService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSplashScreen>(0);
        builder.CloseComponent();
    }
    
    protected override async Task OnParametersSetAsync()
    {
        var loggedInUser = await UserService.GetLoggedInUserAsync();

        // On a first null result the registered provider is cast to
        // SimpleAuthenticationStateProvider and refreshed, so any other provider type would throw
        // InvalidCastException here; the user is then fetched once more.
        if (loggedInUser == null)
        {
            ((SimpleAuthenticationStateProvider)AuthenticationStateProvider).RefreshState();
            
            loggedInUser = await UserService.GetLoggedInUserAsync();

            if (loggedInUser == null)
            {
                Log.Error("User is authenticated but server returns no user. This is usually because the database is unresponsive to entity framework, usually because migrations have not been updated");
                // Only the second miss ends on the 500 route.
                NavigationManager.NavigateTo("500", false);
                return;
            }
        }

            // The destination comes entirely from the nav menu service's NoUrlRedirect, based on
            // the user resolved above.
            NavigationManager.NavigateTo(NavMenuService.NoUrlRedirect(loggedInUser), false);
    }
}
