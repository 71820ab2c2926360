/*
 * Completes a login from an emailed link. The page renders only a splash screen while
 * OnInitializedAsync sends the query-string email and token to the authentication service. If any
 * error code comes back it navigates to the failure page with the email. Otherwise it refreshes
 * the authentication state and goes home.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Auth;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Logon;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/login/link")]
public class LoginLinkRedirectPage : ComponentBase
{
    [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject] private IAuthenticationService AuthenticationService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    
    [Parameter, SupplyParameterFromQuery(Name = "email")]
    public string Email { get; set; }

    [Parameter, SupplyParameterFromQuery(Name = "token")]
    public string Token { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Brirobex.WebBlazor.Components.Layouts.BrirobexSplashScreen>(0);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // The email is URL-encoded before it is sent, while the token is passed unchanged and the
        // failure URL receives the unencoded Email.
        var response = await AuthenticationService.LoginWithLink(new LinkLoginDto()
        {
            Email = System.Web.HttpUtility.UrlEncode(Email),
            Token = Token
        });
        
        if (response.ErrorCodes.Any())
        {
            NavigationManager.NavigateTo(PageUrls.LoginLinkFailed(Email));
        }
        else
        {
            ((SimpleAuthenticationStateProvider)AuthenticationStateProvider).RefreshState();
            // The state is refreshed before navigating so home renders as signed in; the cast
            // throws InvalidCastException if the registered provider is another type.
            NavigationManager.NavigateToHome();
        }
    }
}
