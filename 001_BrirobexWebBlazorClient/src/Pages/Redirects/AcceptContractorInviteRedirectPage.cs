/*
 * Accepts a contractor invitation from a link that carries the invited and inviting company ids,
 * then sends the user on. The invited company is looked up among the logged-in user's companies.
 * If it is missing, the user is logged out and sent to login; if the user is not its admin, they
 * are sent home. Only after both checks is the accept request sent, and a snackbar reports the
 * outcome.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Companies;
using Portable.Dtos;
using Portable.Dtos.Contractors;

namespace Brirobex.WebBlazor.Client.Pages.Redirects;

[Route("/links/accept-contractor-invite/{InvitedCompanyId:long}/{InvitingCompanyId:long}")]
public class AcceptContractorInviteRedirectPage : ComponentBase
{
    [Inject]
    private IAuthenticationService AuthenticationService { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;
        
    [Inject]
    private ICompanyContractorService CompanyContractorService { get; set; } = null!;
        
    [Parameter]
    [SupplyParameterFromQuery]
    public long InvitedCompanyId { get; set; }
        
    [Parameter]
    [SupplyParameterFromQuery]
    public long InvitingCompanyId { get; set; }
        
    protected override async Task OnParametersSetAsync()
    {
        //only possible if logged in as admin   

        var loggedInUser = await UserService.GetLoggedInUserAsync();

        // FirstOrDefault yields null when none of the user's companies has the invited id, which
        // leads to the logout branch below.
        var companyForSwitcherDto = loggedInUser.Companies
            .FirstOrDefault(c => c.Id == InvitedCompanyId);

        if (companyForSwitcherDto == null)
        {
            Snackbar.Add(Resource.LoginAsUserWhoReceivedThisLink, Severity.Error);
            // The URL is read before logging out so that it can be passed to the login URL.
            var currentUrl = NavigationManager.UriWithoutBase();
            await AuthenticationService.Logout();
            NavigationManager.NavigateTo(PageUrls.Login(currentUrl), false);
            return;
        }

        if (!companyForSwitcherDto.IsAdmin)
        {
            Snackbar.Add(Resource.LooksLikeYoureNotACompanyAdmin, Severity.Error);
            NavigationManager.NavigateTo("/", false);
            return;
        }

        var response = await CompanyContractorService.AcceptInvite(new AcceptContractorInviteDto
        {
            InvitedCompanyId = InvitedCompanyId,
            InvitingCompanyId = InvitingCompanyId
        });

        // A Content of true is reported as a fresh acceptance; false is reported at Info severity
        // as already accepted, not as an error.
        if (response.Content)
        {
            Snackbar.Add(Resource.AcceptedInvite, Severity.Success);
        }
        else
        {
            Snackbar.Add(Resource.AlreadyAcceptedInvite, Severity.Info);
        }

        // The user is moved to the invited company's contractors page only when the response has
        // no errors; otherwise they stay on this route with just the snackbar.
        if (!response.Errors.Any())
        {
            NavigationManager.NavigateTo(PageUrls.Community.Contractors(InvitedCompanyId), false);
        }
    }
}
