/*
 * Loads one company incident into an editable form, reached by either the bare route or the /edit
 * route, and passes an optional convertedTask query value through to the form. On each parameter
 * set the user is checked. If the route names a company the user belongs to but has not made
 * active, that company becomes active and the page reloads; any other unauthorised user is warned
 * and sent home. A company without the incidents feature gets a paywall over the form. Only after
 * these checks is the incident fetched and converted to the form model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using BriroBex.Portable.Common.Constants;

namespace Brirobex.WebBlazor.Client.Pages.Companies;

[Route("/companies/{CompanyId:long}/incidents/{IncidentId:long}/edit")]
[Route("/companies/{CompanyId:long}/incidents/{IncidentId:long}")]
public class EditCompanyIncidentPage : ComponentBase
{
    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public long IncidentId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery(Name = "convertedTask")]
    public long? NewlyConvertedTaskId { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private IIncidentService IncidentService { get; set; } = default!;

    [Inject]
    private IUserService UserService { get; set; } = default!;

    private bool _loading = true;
    private bool _showPaywall;
    /// <summary>
    /// Starts as an empty model so the form can render before the fetch, and stays empty when the
    /// access checks or the paywall stop loading.
    /// </summary>
    private IncidentModel _currentlyEditingModel = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.EditIncident);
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

        builder.OpenComponent<IncidentForm>(7);
        builder.AddComponentParameter(8, "Incident", _currentlyEditingModel);
        builder.AddComponentParameter(9, "CompanyId", (long?)CompanyId);
        builder.AddComponentParameter(10, "Loading", _loading);
        builder.AddComponentParameter(11, "NewlyConvertedTaskId", NewlyConvertedTaskId);
        builder.CloseComponent();
    }

    protected override async Task OnParametersSetAsync()
    {
        _loading = true;

        var user = await UserService.GetLoggedInUserAsync();

        if (CompanyId != user.ActiveCompanyId || (!user.IsCompanyAdmin && !user.IsPropertyAdminInAnyTeamForAnyCompany))
        {
            // Only a company mismatch for a member triggers the switch; a user lacking both admin
            // roles on the active company falls through to the refusal. After switching to a
            // company where the user is not an admin, the reloaded page fails the outer check and
            // sends them home.
            if (CompanyId != user.ActiveCompanyId && user.Companies.Any(c => c.Id == CompanyId))
            {
                await UserService.SetActiveCompanyAsync(CompanyId);
                Snackbar.Add(Resource.ChangingActiveCompany, Severity.Warning);

                // Forces a render so the snackbar shows before the delay and reload.
                await InvokeAsync(StateHasChanged);

                await Task.Delay(500);

                // Reloading re-runs the page with the new active company, so the company match
                // succeeds on the next pass.
                NavigationManager.Refresh();

                return;
            }
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        if (!user.ActiveCompanyHasCompanyIncidentsEnabled)
        {
            _showPaywall = true;
            _loading = true;
            return;
        }

        var incident = await IncidentService.GetIncident(IncidentId);
        _currentlyEditingModel = incident.ToModel();

        _loading = false;
    }
}
