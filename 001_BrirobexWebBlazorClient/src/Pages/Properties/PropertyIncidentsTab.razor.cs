/*
 * Shows a property's incidents tab, switching between an incident table and an add or edit form
 * according to the `SubRoute` parameter. `OnParametersSetAsync` fetches the incident list and the
 * property's owning company only when `PropertyId` changes. On every parameter set, it chooses the
 * form model from `SubRoute`. `BuildRenderTree` wraps the content in a `LockablePropertyTab`.
 * `RenderIncidentsContent` then renders either an `IncidentForm` or an `IncidentTableView` from
 * the shared `_incidents`, `_loading` and `_currentlyEditingModel` fields. Table buttons navigate
 * to add, edit or archive URLs instead of changing state directly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using System.Threading.Tasks;
using System.Collections.Generic;
using Portable.Dtos.Incidents;

namespace Brirobex.WebBlazor.Client.Pages.Properties;

public class PropertyIncidentsTab : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IPropertyService PropertyService { get; set; }

    [Inject]
    private IIncidentService IncidentService { get; set; }

    [CascadingParameter]
    public long PropertyId { get; set; }

    [Parameter]
    public string SubRoute { get; set; }

    [Parameter]
    public bool IsUnlocked { get; set; }

    [Parameter]
    public long? NewlyConvertedTaskId { get; set; }

    /// <summary>
    /// Starts as an empty list so the table and form get a non-null collection before the first
    /// fetch completes.
    /// </summary>
    private List<IncidentListDto> _incidents = new();

    /// <summary>
    /// A non-null value selects the form view and null selects the table; only
    /// `OnParametersSetAsync` assigns it.
    /// </summary>
    private IncidentModel _currentlyEditingModel = null;
    private bool IsAdding => SubRoute == "add";

    private bool _loading = true;
    /// <summary>
    /// Starts at 0, so the first parameter set with any nonzero `PropertyId` triggers the list and
    /// owner fetch.
    /// </summary>
    private long _lastLoadedPropertyId = 0;
    /// <summary>
    /// Owning company of the current property, passed to the table as `CurrentCompanyId`.
    /// </summary>
    private long? _owningCompanyId = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.Incidents);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenComponent<LockablePropertyTab>(3);
        builder.AddComponentParameter(4, "PropertyId", PropertyId);
        builder.AddComponentParameter(5, "Title", Resource.PropertyTabIncidents);
        builder.AddComponentParameter(6, "ImageSrc", "_content/Brirobex.WebBlazor.Components/images/featureHighlights/incidents.png");
        builder.AddComponentParameter(7, "FeatureName", Resource.IncidentsFeatureName);
        builder.AddComponentParameter(8, "FeatureTagLine", Resource.IncidentsFeatureTagLine);
        builder.AddComponentParameter(9, "FeatureDescription", Resource.IncidentsFeatureDescription);
        builder.AddComponentParameter(10, "IsUnlocked", IsUnlocked);
        builder.AddComponentParameter(11, "IsPaidPropertyFeature", true);
        // The tab content is passed as the `ChildContent` fragment, so `LockablePropertyTab`
        // decides where and whether to render it.
        builder.AddAttribute(12, "ChildContent", (RenderFragment)RenderIncidentsContent);
        builder.CloseComponent();
    }

    private void RenderIncidentsContent(RenderTreeBuilder builder)
    {
        // Adding and editing both need a model, because `OnParametersSetAsync` creates an empty
        // one for "add".
        if (_currentlyEditingModel != null)
        {
            // The add form gets no `Incident` or `NewlyConvertedTaskId`; only the edit branch
            // below passes them.
            if (IsAdding)
            {
                builder.OpenComponent<IncidentForm>(0);
                builder.AddComponentParameter(1, "Loading", _loading);
                builder.AddComponentParameter(2, "Incidents", _incidents);
                builder.AddComponentParameter(3, "PropertyId", (long?)PropertyId);
                builder.CloseComponent();
                return;
            }

            // The edit form uses sequence numbers 4 to 9, distinct from the add form's 0 to 3.
            // Blazor's diffing therefore treats them as separate frames and does not reuse the add
            // form's component when switching between the two.
            builder.OpenComponent<IncidentForm>(4);
            builder.AddComponentParameter(5, "Incident", _currentlyEditingModel);
            builder.AddComponentParameter(6, "Loading", _loading);
            builder.AddComponentParameter(7, "Incidents", _incidents);
            builder.AddComponentParameter(8, "PropertyId", (long?)PropertyId);
            builder.AddComponentParameter(9, "NewlyConvertedTaskId", NewlyConvertedTaskId);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "pa-4 pa-lg-8");
        builder.OpenComponent<IncidentTableView>(12);
        builder.AddComponentParameter(13, "Incidents", _incidents);
        builder.AddComponentParameter(14, "CurrentCompanyId", _owningCompanyId);
        builder.AddComponentParameter(15, "Loading", _loading);
        builder.AddComponentParameter(16, "PropertyId", PropertyId);
        builder.AddComponentParameter(17, "OnAddIncidentClicked",
            EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo(PageUrls.Properties.IncidentsAdd(PropertyId))));
        builder.AddComponentParameter(18, "OnEditIncidentClicked",
            EventCallback.Factory.Create<long>(this, incidentId => NavigationManager.NavigateTo(PageUrls.Properties.IncidentsEdit(PropertyId, incidentId, null))));
        builder.AddComponentParameter(19, "OnViewArchiveClicked",
            EventCallback.Factory.Create(this, () => NavigationManager.NavigateTo(PageUrls.Properties.IncidentsArchive(PropertyId))));
        builder.AddComponentParameter(20, "ListUrl", PageUrls.Properties.Incidents(PropertyId));
        builder.AddComponentParameter(21, "ReportLevel", ReportLevel.Property);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Re-fetching only on an id change avoids reloading the list each time `SubRoute` alone
        // changes, for example when moving between the table and a form.
        if (PropertyId != _lastLoadedPropertyId)
        {
            // Loading is raised only for a refetch; an ordinary subroute change keeps the existing
            // list without a loading state.
            _loading = true;
            _incidents = await IncidentService.GetPropertyIncidentList(PropertyId);
            _lastLoadedPropertyId = PropertyId;

            var property = await PropertyService.GetPropertySummaryById(PropertyId);
            _owningCompanyId = property.OwningCompanyId;
        }

        // Example: "add" gives a blank model tied to this property, "42" loads incident 42 and
        // converts it to a model, and null or any other text falls through to null and shows the
        // table.
        if (SubRoute == "add")
        {
            _currentlyEditingModel = new IncidentModel { PropertyId = PropertyId };
        }
        else if (long.TryParse(SubRoute, out var incidentId))
        {
            _currentlyEditingModel = (await IncidentService.GetIncident(incidentId)).ToModel();
        }
        else
        {
            _currentlyEditingModel = null;
        }

        // Reset after every parameter set, whether or not a fetch happened.
        _loading = false;
    }
}
