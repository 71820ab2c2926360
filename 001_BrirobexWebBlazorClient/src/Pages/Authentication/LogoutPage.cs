/*
 * Shows a splash screen while it signs the user out, then sends them to the login page.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Services;
using static Brirobex.WebBlazor.Components.Constants.PageUrls;

namespace Brirobex.WebBlazor.Client.Pages.Authentication;

[Layout(typeof(EmptyAnonymousLayout))]
[Route("/logout")]
public class LogoutPage : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexSplashScreen>(0);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Navigation waits until Logout completes, so the login page is reached only after
        // sign-out; no forced reload is requested.
        await AuthenticationService.Logout();
        NavigationManager.NavigateTo(Login(), false, false);
    }
}
