/*
 * Filter bar for an incidents table that keeps its search text and filter model in the parent.
 * Typed search text is stored locally and then handed back through SearchValueChanged, and edits
 * to the shared Filter are announced through OnFilterChanged.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Incidents;
using BriroBex.Portable.Common.Enums.Incidents;

namespace Brirobex.WebBlazor.Components.Incidents;

public partial class IncidentTableFilter
{
    [Parameter] public string SearchValue { get; set; }
    [Parameter] public List<string> PropertyNames { get; set; } = [];
    [Parameter] public IncidentsFilterModel Filter { get; set; }
    [Parameter] public EventCallback<string> SearchValueChanged { get; set; }
    [Parameter] public EventCallback OnFilterChanged { get; set; }
    
    private bool IsFilterVisible { get; set; }
    /// <summary>
    /// Built once per component instance, keeping the OrderByFrequency order but dropping the type
    /// whose value is zero.
    /// </summary>
    private List<IncidentType> TypeList { get; set; } = IncidentTypes.OrderByFrequency().Where(i => i != 0).ToList();

    private async Task OnSearchValueChanged(string searchText)
    {
        // Stored locally first so the box keeps the new text even before the parent re-renders.
        SearchValue = searchText;
        await SearchValueChanged.InvokeAsync(searchText);
    }

    private void ToggleFilter()
    {
        IsFilterVisible = !IsFilterVisible;
    }

    private void UpdateFilter()
    {
        OnFilterChanged.InvokeAsync();
    }
}
