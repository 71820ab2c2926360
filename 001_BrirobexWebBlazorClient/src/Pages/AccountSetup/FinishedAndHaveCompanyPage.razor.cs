/*
 * Closing step of account setup. It marks the registration state as finished and loads the
 * logged-in user. It keeps whether that user is a company admin and their active company id, so
 * GoHome can pick where to send them.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;

namespace Brirobex.WebBlazor.Client.Pages.AccountSetup
{
    [Layout(typeof(RegisterLayout))]
    [Route("/Setup/Finished/Company/")]
    public partial class FinishedAndHaveCompanyPage : ComponentBase
    {
        #region Private Properties
        [Inject]
        private NavigationManager NavManager { get; set; } = null!;

        [Inject]
        private IRegistrationState RegistrationState { get; set; } = default!;
        [Inject]
        private IUserService UserService { get; set; } = default!;

        private long CompanyId { get; set; }

        private bool IsCompanyAdmin { get; set; }
        #endregion

        #region Lifecycle Methods
        protected override async Task OnInitializedAsync()
        {
            RegistrationState.CompletedStep = AccountSetupCompletedStep.Finished;
            var user = await UserService.GetLoggedInUserAsync(forceRefresh: false);
            IsCompanyAdmin = user.IsCompanyAdmin;

            // With no active company, CompanyId keeps its default value of 0.
            if (user.ActiveCompanyId is not null)
                CompanyId = user.ActiveCompanyId.Value;
        }
        #endregion

        #region Event Handlers
        private void GoHome()
        {
            // Company admins go to their company's member list: an admin with CompanyId 42 goes to
            // companies/42/members. Everyone else goes to dashboard.
            NavManager.NavigateTo(IsCompanyAdmin ? $"companies/{CompanyId}/members" : "dashboard");
        }
        #endregion
    }
}
