/*
 * Serves the countries maintenance route, loading every country in prefix order when the page
 * initializes and reloading the list whenever UpdateCountries runs. Each load replaces
 * _countriesDtos as a whole.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Client.Shared;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.SystemMaintenance;
using Portable.Dtos;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

[Route("/system-maintenance/data-management/countries")]
public partial class SysAdminCountriesPage : ComponentBase
{
    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ISystemMaintenanceService SystemService { get; set; }

    private UpsertCountryDialog _createCountryDialog;

    /// <summary>
    /// Starts as an empty list so the page has something to render before the first fetch
    /// completes.
    /// </summary>
    private List<CountryDto> _countriesDtos = new ();

    protected override async Task OnInitializedAsync()
    {
        _countriesDtos = await SystemService.GetAllCountriesInPrefixOrder();
    }

    private async Task UpdateCountries()
    {
        _countriesDtos = await SystemService.GetAllCountriesInPrefixOrder();
        // Runs only after the reload succeeds. If the fetch throws, no message appears and the
        // previous list stays.
        Snackbar.Add("Updated table successfully", Severity.Success);
    }
}
