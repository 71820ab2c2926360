/*
 * Code-behind for a list of property sections that can open a property group page or open share
 * and delete dialogs for a single property card. Both show methods store the chosen card's id in
 * one shared field. The share handler later uses that id for every selected company. A deletion is
 * passed up to the parent through a callback.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Companies;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Property;

public partial class PropertyCardList : ComponentBase
{
    private bool _sharePropertyDialogVisible;
    private bool _deletePropertyDialogVisible;
    /// <summary>
    /// Written by ShowSharePropertyDialog and ShowDeletePropertyDialog. The share handler reads it,
    /// so a share dialog must be opened for the target card before SharePropertyWithCompanies runs.
    /// </summary>
    private long _targetPropertyId;

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public List<PropertyListSection> Properties { get; set; }

    [Parameter]
    public string Filter { get; set; }

    [Parameter]
    public EventCallback PropertyCardListUpdated { get; set; }

    [Inject]
    private IPropertyService PropertyService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }

    /// <summary>
    /// Passes CompanyId and the current Filter into the group URL, so the active filter carries
    /// over to the group page.
    /// </summary>
    private void NavigateToGroup(PropertyGroupCardDto card) => NavManager.NavigateTo(PageUrls.PropertyGroup(CompanyId, card.Id, Filter), false, false);

    private void ShowSharePropertyDialog(PropertyCardDto card)
    {
        _targetPropertyId = card.Id;
        _sharePropertyDialogVisible = true;
    }

    private void ShowDeletePropertyDialog(PropertyCardDto card)
    {
        _targetPropertyId = card.Id;
        _deletePropertyDialogVisible = true;
    }

    private async Task SharePropertyWithCompanies(List<CompanyNameDto> selectedCompanies)
    {
        foreach (var item in selectedCompanies)
        {
            // Companies are shared one at a time, in list order. A null result means that company
            // gets no success snackbar, and the loop moves on to the next one.
            long? operationPerformed = await PropertyService.SharePropertyWithCompany(_targetPropertyId, item.Id);
            if (operationPerformed.HasValue)
            {
                Snackbar.Add(
                    string.Format(Resources.Resource.PropertyShared, item.Name),
                    Severity.Success
                );
            }
        }
    }

    /// <summary>
    /// Raises PropertyCardListUpdated to the parent without awaiting the returned task.
    /// </summary>
    private void OnDelete() => PropertyCardListUpdated.InvokeAsync();
}
