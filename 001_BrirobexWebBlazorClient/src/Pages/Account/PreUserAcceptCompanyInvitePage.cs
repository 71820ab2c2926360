using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Account;
using Shared.Tools;

namespace Brirobex.WebBlazor.Client.Pages.Account
{
    /// <summary>
    /// The route and query names keep the Organisation wording that invite links use, while the
    /// properties use Company.
    /// </summary>
    [Route("/PreUserAcceptOrganisationInvite")]
    [Layout(typeof(EmptyAnonymousLayout))]
    public class PreUserAcceptCompanyInvitePage : ComponentBase
    {
        [Parameter, SupplyParameterFromQuery(Name = "orgMembershipId")]
        public long CompanyMembershipId { get; set; }

        [Parameter, SupplyParameterFromQuery(Name = "authCode")]
        public string? AuthCode { get; set; }

        [Parameter, SupplyParameterFromQuery(Name = "webRegister")]
        public bool WebRegister { get; set; }

        [Inject]
        private NavigationManager NavManager { get; set; } = null!;
        [Inject]
        private IUserService UserService { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<BrirobexPageTitle>(0);
            builder.AddComponentParameter(1, "Title", Resource.Company);
            builder.CloseComponent();
        }

        /// <summary>
        /// The set-password code is fetched before the invite is accepted, and the acceptance only
        /// runs when that fetch succeeds, so users without a valid code never accept the invite
        /// here.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var setPasswordCodeResponse = await UserService.PreUserGetSetPasswordAuthCode(CompanyMembershipId, AuthCode);
            if (setPasswordCodeResponse.Errors.Any())
            {
                // Get set password may fail for 2 reasons
                //  i) The token is invalid when logged on a different device
                //  ii) User is a registered as a PocketGroundUser so does not have a PreUserId or Authcode
                //  Both are valid cases so just send down PD app
                NavManager.NavigateTo(PageUrls.DownloadApp);
                return;
            }

            // AuthCode is used as non-null because the set-password lookup with the same code has
            // just succeeded. The acceptance result is passed only to the download-app route.
            var acceptInviteResult = await UserService.PreUserAcceptCompanyInvite(CompanyMembershipId, AuthCode!);

            var setPassDto = setPasswordCodeResponse.Content;
            // WebRegister links finish registration in the web app; all others go to the
            // download-app page with the pre-user credentials.
            if (WebRegister)
            {
                // User has signed up already via the app, so complete register using the webapp
                NavManager.NavigateTo(PageUrls.CompletePreUserRegister(setPassDto.PreUserId, setPassDto.AuthCode));
                return;
            }
            NavManager.NavigateTo(PageUrls.PreUserDownloadApp(setPassDto.PreUserId, setPassDto.AuthCode, acceptInviteResult));
        }
    }
}
