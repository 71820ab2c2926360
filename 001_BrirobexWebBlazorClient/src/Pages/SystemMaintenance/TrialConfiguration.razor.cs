/*
 * Loads the trial configuration once the page has first rendered, lets the user add and remove
 * content items in its lists, and saves it back through the trial service. A success snackbar
 * appears only when the save reports true.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Client.Services;
using Brirobex.WebBlazor.Components.Services;
using Microsoft.AspNetCore.Authorization;
using Portable.Dtos.SystemMaintenance;

namespace Brirobex.WebBlazor.Client.Pages.SystemMaintenance;

public partial class TrialConfiguration
{
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private ITrialService TrialService { get; set; } = null!;

    private TrialConfigurationDto? _config;
    
    private bool _saving;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            // _config stays null until this first-render load finishes; StateHasChanged then
            // re-renders with the data.
            _config = await TrialService.GetTrialConfiguration();
            await InvokeAsync(StateHasChanged);
        }
    }

    private async Task SaveConfiguration()
    {
        try
        {
            _saving = true;

            // Expects _config to be loaded already. The finally block clears _saving even if the
            // save throws.
            if (await TrialService.SaveTrialConfiguration(_config!))
            {
                Snackbar.Add("Trial Configuration Saved", Severity.Success);
            }
        }
        finally 
        {
            _saving = false;
        }
    }
    
    private void AddNewItem(List<TrialContentItem> stage)
    {
        stage.Add(new TrialContentItem());
    }
    
    private void RemoveItem(List<TrialContentItem> stage, TrialContentItem item)
    {
        // If the item isn't in the list, Remove does nothing.
        stage.Remove(item);
    }
}
