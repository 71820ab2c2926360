/*
 * Shows one company's incident list, gated by the signed-in user's rights and the company's plan.
 * On every parameter set the user is checked: a route company other than the active one, or a user
 * with neither admin role, is warned and sent home. A company without the incidents feature gets a
 * paywall drawn over a table left loading. Otherwise incidents are fetched only when the company
 * id changed since the last load. The table's add, edit and archive actions become navigations
 * built from the company id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Incidents;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Constants;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/{CompanyId:long}/incidents")]
public class CompanyIncidentsPage : ComponentBase
{
    [Parameter]
    public long CompanyId { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private IUserService UserService { get; set; } = default!;

    [Inject]
    private IIncidentService IncidentService { get; set; } = default!;

    /// <summary>
    /// Id of the company whose incidents are held in _incidents, compared on each parameter set so
    /// a repeat fetch for the same company is skipped.
    /// </summary>
    private long _lastLoadedCompanyId;
    private bool _loading = true;
    private bool _showPaywall;

    private List<IncidentListDto> _incidents = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Incidents);
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pa-4 pa-lg-8");

        // The popup is drawn before the table, which still renders under it with Loading true.
        if (_showPaywall)
        {
            builder.OpenComponent<PaywallPopup>(5);
            builder.AddComponentParameter(6, "Header", Resource.UpgradeToTeamsEssentialsToUnlockCompanyIncidents);
            builder.AddComponentParameter(7, "BodyText", Resource.ManageIncidentsReportedByYourTeamNoMatterWhereTheyAre);
            builder.AddComponentParameter(8, "ButtonText", Resource.BookADemo);
            builder.AddComponentParameter(9, "Href", MarketingWebsiteUrls.Demo);
            builder.CloseComponent();
        }

        builder.OpenComponent<IncidentTableView>(10);
        builder.AddComponentParameter(11, "Incidents", _incidents);
        builder.AddComponentParameter(12, "CurrentCompanyId", (long?)CompanyId);
        builder.AddComponentParameter(13, "Loading", _loading);
        builder.AddComponentParameter(14, "OnAddIncidentClicked",
            EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo(PageUrls.Companies.IncidentsAdd(CompanyId))));
        builder.AddComponentParameter(15, "OnEditIncidentClicked",
            EventCallback.Factory.Create<long>(this, incidentId => NavigationManager.NavigateTo(PageUrls.Companies.IncidentsEdit(CompanyId, incidentId, null))));
        builder.AddComponentParameter(16, "OnViewArchiveClicked",
            EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo(PageUrls.Companies.IncidentsArchive(CompanyId))));
        builder.AddComponentParameter(17, "ListUrl", PageUrls.Companies.Incidents(CompanyId));
        builder.AddComponentParameter(18, "ShowProperty", true);
        builder.AddComponentParameter(19, "ReportLevel", ReportLevel.Company);
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Set first so any render during the awaits below shows the loading state.
        _loading = true;

        var user = await UserService.GetLoggedInUserAsync();

        // Access needs the route company to be the active one and the user to be a company admin
        // or a property admin in some team. For example, route company 8 while company 7 is active
        // is refused even for an admin.
        if (CompanyId != user.ActiveCompanyId || (!user.IsCompanyAdmin && !user.IsPropertyAdminInAnyTeamForAnyCompany))
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        if (!user.ActiveCompanyHasCompanyIncidentsEnabled)
        {
            // _loading stays true, so the table never leaves its loading state behind the paywall
            // and no incidents are fetched.
            _showPaywall = true;
            _loading = true;
            return;
        }

        // The same id again reuses the cached list, while going from company 4 to company 5
        // fetches anew.
        if (CompanyId != _lastLoadedCompanyId)
        {
            _loading = true;
            _incidents = await IncidentService.GetCompanyIncidentList(CompanyId);
            _lastLoadedCompanyId = CompanyId;
        }

        _loading = false;
    }
}
