/*
 * Confirms an email address from a link: on first initialisation it sends the query-string token
 * to the user service, then goes to the home page, rendering only a page title while it waits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.User;
using Serilog;

namespace Brirobex.WebBlazor.Client.Pages.Account
{
    /// <summary>
    /// Two routes, a lowercase hyphenated one and a Pascal-case one, lead to the same page.
    /// </summary>
    [Route("/account/confirm-email")]
    [Route("/Account/ConfirmEmail")]
    public class ConfirmEmailPage : ComponentBase
    {
        [Inject]
        private NavigationManager NavManager { get; set; } = null!;
        [Inject]
        private IUserService UserService { get; set; } = null!;

        [Parameter, SupplyParameterFromQuery]
        public string? Token { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.Confirm);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The returned value is not examined, so the page navigates home after the call
            // completes, whatever it reports.
            await UserService.ConfirmEmail(new ConfirmEmailDto
            {
                Token = Token
            });

            NavManager.NavigateToHome();
        }
    }
}
