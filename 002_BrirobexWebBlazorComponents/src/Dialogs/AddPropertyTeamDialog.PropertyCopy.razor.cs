/*
 * Loads the choices for a target property team and property. Initialization fetches the company's
 * complete property teams and the current team, caches each team's property dropdown list by team
 * id, and preselects the first team with its same-named property or its first property. Changing
 * the team reloads that team's list and selects its first property.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebShared.Services.Interfaces;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebShared.Auth.Services;
using Brirobex.WebShared.Common;
using Brirobex.WebShared.Common.Enums;
using Brirobex.WebShared.Common.Extensions;
using Brirobex.WebShared.Dtos.Building;
using Brirobex.WebShared.Dtos.Neighbourhoods;
using Brirobex.WebShared.Dtos.UnitGroundAreas;
using BriroBex.Blazor.Messenger;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Dtos.Registration;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class AddPropertyTeamDialog
{
    [Inject]
    public IPropertyService? PropertyService { get; set; }
    private bool _loading;
    private bool _showSnackbar;
    private string? _snackbarMessage;
    private string? _selectPropertyLabel;
    private string? _selectPropertyPlaceholder;
    private PropertyDto? _targetProperty;
    private PropertyTeamDto? _targetPropertyTeam;
    private PropertyTeamDto? _currentPropertyTeam;
    private List<PropertyDto>? _propertyToPopulate;
    private readonly Dictionary<long, List<PropertyDto>> _propertyListByPropertyTeamId = new();
    private bool _completed;
    private bool _failure;
    private bool _preventSubmit;
    private bool _submitting;
    private bool _copySitPlan = true;
    private PropertyDto? _propertyDatasetDto { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        await base.OnInitializedAsync();

        // Without a company id nothing is loaded, and the target team and property stay null.
        if(CurrentProperty.CompanyId != null)
        {
            _propertyTeams = await PropertyService!.GetCompletePropertyTeams((long)CurrentProperty.CompanyId);
            
            _currentPropertyTeam = await PropertyService.GetCurrentPropertyTeam(CurrentProperty.PropertyId!);
            PropertyTeamDto? firstPropertyTeam = _propertyTeams.FirstOrDefault();

            // get property list data
            foreach (var propertyTeam in _propertyTeams)
            {
                // Lists are fetched one team at a time. Each call also overwrites _targetProperty,
                // which the block below sets again.
                await GetDropDownData(propertyTeam.PropertyTeamId);
            }

            if(firstPropertyTeam != null)
            {
                // By default, we choose the first one in the Property Team list
                _targetPropertyTeam = firstPropertyTeam;
                // And then we select the same property name if it exists, otherwise we select the first property in that first team
                PropertyDto? foundProperty = _propertyListByPropertyTeamId[firstPropertyTeam.PropertyTeamId].FirstOrDefault(p => 
                    p.Name == CurrentProperty.PropertyDetails.Name
                );
                _targetProperty = foundProperty ?? _propertyListByPropertyTeamId[firstPropertyTeam.PropertyTeamId].FirstOrDefault();
            }

        }

        _loading = false;
    }
    /// <summary>
    /// This method is async void, so its caller does not await the reload. The team must be one of
    /// _propertyTeams, or First throws. StateHasChanged then shows the refreshed list.
    /// </summary>
    private async void SelectedPropertyTeamChanged(PropertyTeamDto team)
    {
        // get unit key by property team
        _targetPropertyTeam = _propertyTeams.First(e => e.PropertyTeamId == team.PropertyTeamId);
        // update datasource
        await GetDropDownData(_targetPropertyTeam.PropertyTeamId);
        StateHasChanged();
    }
    // get and update datasource
    private async Task GetDropDownData(long propertyTeamId)
    {
        // The result replaces any cached list for that team, and its first entry, or null, becomes
        // the target property.
        var propertyList = await PropertyService!.GetCopyPropertiesDropdownData(propertyTeamId);
        _propertyListByPropertyTeamId[propertyTeamId] = propertyList!;
        _targetProperty = propertyList!.FirstOrDefault();
    }
    /// <summary>
    /// Only sets the submitting flag.
    /// </summary>
    private void Submit(string? dialogMessage)
    {
        _submitting = true;
    }
}
