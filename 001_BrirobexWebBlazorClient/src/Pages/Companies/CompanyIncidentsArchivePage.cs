/*
 * Shows a company's archived incidents in the shared incident table, for company admins of that
 * company only. Each time parameters are set, the user is checked. A mismatched company or a
 * non-admin gets a warning snackbar and is sent home. A company without the incidents feature gets
 * a paywall popup and no data. Otherwise archived incidents are fetched, but only when CompanyId
 * differs from the one last fetched, so re-renders with the same id reuse the list. Editing an
 * incident navigates to that incident's edit page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/{CompanyId:long}/incidents/archive")]
public class CompanyIncidentsArchivePage : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IUserService UserService { get; set; }
    
    [Inject] private IIncidentService IncidentService { get; set; }
    
    [Parameter] public long CompanyId { get; set; }

    private List<IncidentListDto> _incidents = new();
    
    private long _lastLoadedCompanyId;
    private bool _loading = true;
    private bool _showPaywall;

    protected override async Task OnParametersSetAsync()
    {
        _loading = true;
        
        var user = await UserService.GetLoggedInUserAsync(false);

        // Unlike the add-incident page, property admins aren't admitted here; only a company admin
        // whose active company is the route's company passes.
        if (CompanyId != user.ActiveCompanyId || !user.IsCompanyAdmin)
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }
        
        if (!user.ActiveCompanyHasCompanyIncidentsEnabled)
        {
            // Returning here skips the fetch, so the table gets the empty list with Loading still
            // true.
            _showPaywall = true;
            _loading = true;
            return;
        }
        
        // Only reload the incidents if we load the page with a different companyId than last time
        if (CompanyId != _lastLoadedCompanyId)
        {
            _loading = true;
            
            // Get archived incidents
            _incidents = await IncidentService.GetCompanyIncidentsArchive(CompanyId);
            // This is recorded only after the fetch completes. _lastLoadedCompanyId starts at 0,
            // so a first visit to, say, company 42 fetches. A later parameter set with 42 again
            // skips straight to clearing _loading.
            _lastLoadedCompanyId = CompanyId;
        }

        _loading = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.IncidentsArchive);
        builder.CloseComponent();

        if (_showPaywall)
        {
            builder.OpenComponent<PaywallPopup>(2);
            builder.AddComponentParameter(3, "Header", Resource.UpgradeToTeamsEssentialsToUnlockCompanyIncidents);
            builder.AddComponentParameter(4, "BodyText", Resource.ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre);
            builder.AddComponentParameter(5, "ButtonText", Resource.BookADemo);
            builder.AddComponentParameter(6, "Href", MarketingWebsiteUrls.Demo);
            builder.CloseComponent();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pa-4 pa-lg-8");

        builder.OpenComponent<IncidentTableView>(9);
        builder.AddComponentParameter(10, "Incidents", _incidents);
        builder.AddComponentParameter(11, "CurrentCompanyId", (long?)CompanyId);
        builder.AddComponentParameter(12, "Loading", _loading);
        // The table reports only the incident id. The route CompanyId is read when the click
        // happens, to build the edit URL.
        builder.AddComponentParameter(13, "OnEditIncidentClicked", EventCallback.Factory.Create<long>(this, incidentId =>
        {
            NavigationManager.NavigateTo(PageUrls.Companies.IncidentsEdit(CompanyId, incidentId));
        }));
        // ListUrl is the company's incidents list URL, built from the same CompanyId as the edit
        // links.
        builder.AddComponentParameter(14, "ListUrl", PageUrls.Companies.Incidents(CompanyId));
        builder.AddComponentParameter(15, "ShowProperty", true);
        builder.AddComponentParameter(16, "ReportLevel", ReportLevel.Company);
        builder.AddComponentParameter(17, "Archive", true);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
