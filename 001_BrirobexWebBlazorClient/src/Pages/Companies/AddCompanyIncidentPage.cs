/*
 * Guards the add-incident route for one company and hosts the shared incident form. On every
 * parameter change the logged-in user is fetched and checked. A user who fails the check gets a
 * warning snackbar and is sent home. A company without the incidents feature gets a paywall popup.
 * Only a user who passes both checks sees the form leave its loading state, and the form is
 * rendered in every case with the route's CompanyId.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Constants;
using Brirobex.WebBlazor.Client.Layouts;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/{CompanyId:long}/incidents/add")]
public class AddCompanyIncidentPage : ComponentBase
{
    private bool _showPaywall;
    
    [Parameter] public long CompanyId { get; set; }
    
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IUserService UserService { get; set; }
    
    private bool _loading = true;

    protected override async Task OnParametersSetAsync()
    {
        _loading = true;

        var user = await UserService.GetLoggedInUserAsync(false);

        // Because && binds tighter than ||, access is refused when the route id differs from the
        // user's active company, or when the user is neither a company admin nor a property admin
        // in any team. For example, route 7 with active company 7 passes for a user who is only a
        // property admin. When the user has no active company the inequality holds, so they are
        // redirected.
        if (CompanyId != user.ActiveCompanyId || !user.IsCompanyAdmin && !user.IsPropertyAdminInAnyTeamForAnyCompany)
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        if (!user.ActiveCompanyHasCompanyIncidentsEnabled)
        {
            // _loading is left true, so the form underneath the popup stays in its loading state.
            _showPaywall = true;
            _loading = true;
            return;
        }

        _loading = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.AddIncident);
        builder.CloseComponent();

        if (_showPaywall)
        {
            // Sequence numbers 2–6 are only emitted while the paywall shows, and the form keeps
            // 7–9 in both cases, so the renderer's diff still lines the form up with its earlier
            // frame.
            builder.OpenComponent<PaywallPopup>(2);
            builder.AddComponentParameter(3, "Header", Resource.UpgradeToTeamsEssentialsToUnlockCompanyIncidents);
            builder.AddComponentParameter(4, "BodyText", Resource.ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre);
            builder.AddComponentParameter(5, "ButtonText", Resource.BookADemo);
            builder.AddComponentParameter(6, "Href", MarketingWebsiteUrls.Demo);
            builder.CloseComponent();
        }

        builder.OpenComponent<IncidentForm>(7);
        builder.AddComponentParameter(8, "CompanyId", (long?)CompanyId);
        builder.AddComponentParameter(9, "Loading", _loading);
        builder.CloseComponent();
    }
}
