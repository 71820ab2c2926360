/*
 * Renders a form section where the user picks a property for a risk and places the risk's location
 * on a map. A read-only preview map shows the risk over the chosen property's boundary. The
 * section's action opens a full editor map below the section. Initialization loads the properties
 * the user may manage for CompanyId, and the boundary of the risk's existing property. Choosing
 * another property reloads the boundary and clears the location. Opening the editor queues a
 * start-edit step that runs when the editor map next reports idle; save or cancel stops editing,
 * closes the editor and refills the preview.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Risks;

public class FormSectionRiskLocation : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IRisksService RisksService { get; set; } = null!;
    
    [Inject]
    private IPropertyService PropertyService { get; set; } = null!;
    
    /// <summary>
    /// Actions waiting for the editor map's next idle event. OnMapIdle removes each action before
    /// running it, so every queued action runs once.
    /// </summary>
    private readonly List<Func<Task>> _toRunOnNextMapIdle = new();
    
    /// <summary>
    /// Reference to the editor map, captured only while the editor is rendered. TryStartEditing and
    /// TryStopEditing call it.
    /// </summary>
    private RiskMap _riskMapRef;
    /// <summary>
    /// Reference to the preview map, captured when the preview is rendered. Save and cancel call it
    /// to refit the view.
    /// </summary>
    private RiskMap _viewOnlyRiskMap;

    private List<BaseRiskModel> _risks = new();
    private List<PropertyNameAndConnectionModel> _propertyNameAndConnectionModelList = new();
    private PropertyLocationDto? _propertyLocationDto;

    /// <summary>
    /// The editor opens only when this is set and Risk.Property is not null; save and cancel clear
    /// it.
    /// </summary>
    private bool _showFullMapEditor;
    /// <summary>
    /// Copy of the location taken when the editor opens, so cancel can put it back.
    /// </summary>
    private RiskLocationModel? _oldLocation;
    /// <summary>
    /// While true, the editor gets no "is-disabled" class and the SelectedRisk setter ignores new
    /// values.
    /// </summary>
    private bool _isEditing;

    /// <summary>
    /// Set during this component's own async loads, so the preview is hidden even when the Loading
    /// parameter is false.
    /// </summary>
    private bool _internalLoading;
    private BrirobexSelect<PropertyNameAndConnectionModel> _propertySelectRef;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FormSection>(0);
        __builder.AddComponentParameter(1, "Title", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.LocationDetails);
        __builder.AddComponentParameter(2, "Subtitle", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.WhereTheRiskIsLocated);
        __builder.AddComponentParameter(3, "ActionText", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.SetLocation);
        __builder.AddComponentParameter(4, "ActionType", (object)global::Brirobex.WebBlazor.Components.Enums.ButtonType.Tertiary);
        // The section's action button ("Set location") runs OnSetLocationClicked, which either
        // opens the editor or validates the property select.
        __builder.AddComponentParameter(5, "ActionOnClicked", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnSetLocationClicked));
        __builder.AddAttribute(
            6,
            "ChildContent",
            (RenderFragment)(__builder2 => {
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "d-flex flex-column gap-6");
                __builder2.AddAttribute(9, "b-h1ytdrkqs5");        
                __builder2.OpenElement(10, "div");
                __builder2.AddAttribute(11, "class", "d-flex flex-column gap-3");
                __builder2.AddAttribute(12, "b-h1ytdrkqs5");
                __builder2.OpenComponent<BrirobexSelect<PropertyNameAndConnectionModel>>(13);
                // The select shows Risk.Property, and a choice goes through OnPropertyChanged
                // instead of being assigned directly.
                __builder2.AddComponentParameter(14, "SelectedItem", (object)Risk.Property);
                __builder2.AddComponentParameter(15, "SelectedItemChanged", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PropertyNameAndConnectionModel>(this, OnPropertyChanged));
                __builder2.AddComponentParameter(16, "Label", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.Property);
                __builder2.AddComponentParameter(17, "Placeholder", (object)global::Brirobex.WebBlazor.Components.Resources.Resource.NotSet);
                __builder2.AddComponentParameter(18, "Searchable", (object)true);
                __builder2.AddComponentParameter(19, "Clearable", (object)true);
                __builder2.AddComponentParameter(20, "Items", (object)_propertyNameAndConnectionModelList);
                __builder2.AddComponentParameter(21, "ToStringFunc", (object)((PropertyNameAndConnectionModel p) => p.Name)); 
                __builder2.AddComponentParameter(22, "Required", (object)true); 
                // The property can only be changed on a new risk; for existing risks the select is
                // disabled.
                __builder2.AddComponentParameter(23, "Disabled", (object)(!Risk.IsNewRisk)); 
                __builder2.AddComponentParameter(24, "Style", (object)"flex: 1;");
                __builder2.AddComponentReferenceCapture(
                    25, 
                    delegate(object __value) {
                        _propertySelectRef = (BrirobexSelect<PropertyNameAndConnectionModel>)__value;
                    }
                );
                __builder2.CloseComponent();
                __builder2.CloseElement();

                // The preview, with its map, is left out of the render while either loading flag
                // is set.
                if (!Loading && !_internalLoading)
                {
                	__builder2.OpenElement(26, "div");
                	__builder2.AddAttribute(27, "class", "d-flex flex-column gap-3");
                	__builder2.AddAttribute(28, "b-h1ytdrkqs5");
                	__builder2.OpenComponent<BrirobexText>(29);
                	__builder2.AddComponentParameter(30, "Size", (object)global::Brirobex.WebShared.Enums.FontSize.Medium);
                	__builder2.AddComponentParameter(31, "Color", (object)global::Brirobex.WebShared.Enums.FontColor.Residual);
                	__builder2.AddAttribute(32, "ChildContent", (RenderFragment)(__builder3 => {
                	    __builder3.AddContent(33, global::Brirobex.WebBlazor.Components.Resources.Resource.LocationOfIncident);
                	}));
                	__builder2.CloseComponent();
                	__builder2.AddMarkupContent(34, "\r\n                ");
                	__builder2.OpenElement(35, "div");
                	__builder2.AddAttribute(36, "class", "risk-location-preview");
                	__builder2.AddAttribute(37, "b-h1ytdrkqs5");
                	__builder2.OpenComponent<RiskMap>(38);
                	__builder2.AddComponentParameter(39, "Property", (object)_propertyLocationDto);
                	__builder2.AddComponentParameter(40, "Risks", (object)_risks);
                	// The preview only displays the entries of _risks over the boundary and takes
                	// no edits.
                	__builder2.AddComponentParameter(41, "Interactive", (object)false);
                	__builder2.AddComponentReferenceCapture(
                	    42,
                	    delegate(object __value) {
                	        _viewOnlyRiskMap = (RiskMap)__value;
                	    }
                	);
                	__builder2.CloseComponent();
                	__builder2.CloseElement();
                	__builder2.CloseElement();
                }
                __builder2.CloseElement();
            })
        );
        __builder.CloseComponent();

        // The editor sits outside the FormSection and needs a selected property, because it reads
        // Risk.Property.Id.
        if (_showFullMapEditor && Risk.Property != null)
        {
            __builder.OpenElement(43, "div");
            __builder.AddAttribute(44, "class", "risk-location-editor " + (_isEditing ? "" : "is-disabled"));
            __builder.AddAttribute(45, "b-h1ytdrkqs5");
            __builder.OpenComponent<RiskMap>(46);
            __builder.AddComponentParameter(47, "Property", (object)_propertyLocationDto);
            __builder.AddComponentParameter(48, "PropertyId", (object)Risk.Property.Id);
            __builder.AddComponentParameter(49, "Risks", (object)_risks);
            __builder.AddComponentParameter(50, "EditingRisk", (object)Risk);
            // Lets the map itself ask to start editing; TryStartEditing decides whether that is
            // allowed.
            __builder.AddComponentParameter(51, "RequestStartEdit", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, TryStartEditing));
            __builder.AddComponentParameter(52, "OnSaveClicked", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnMapSaveClicked));
            __builder.AddComponentParameter(53, "OnCancelClicked", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnMapCancelClicked));
            __builder.AddComponentParameter(54, "OnMapIdle", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnMapIdle));
            // A location change on the map only triggers a re-render here; the risk is reported on
            // save.
            __builder.AddComponentParameter(55, "LocationEdited", (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => InvokeAsync(StateHasChanged)));
            __builder.AddComponentParameter(56, "ShowSaveAndCancelControls", (object)true);
            __builder.AddComponentParameter(57, "ShouldMoveInstantly", (object)true);
            __builder.AddComponentParameter(58, "SelectedRisk", (object)SelectedRisk);
            // Two-way binding of SelectedRisk; each assignment from the map goes through the
            // setter, so it has no effect while editing.
            __builder.AddComponentParameter(
                59, 
                "SelectedRiskChanged", 
                (object)global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<BaseRiskModel>(
                    (object)this,
                    global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(
                        (object)this, __value => SelectedRisk = __value, SelectedRisk)
                ));
            __builder.AddComponentReferenceCapture(
                60,
                delegate(object __value) {
                    _riskMapRef = (RiskMap)__value;
                }
            );
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }

    [Parameter]
    public RiskModel Risk { get; set; } = null!;
    
    [Parameter]
    public EventCallback<RiskModel> RiskChanged { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    private BaseRiskModel? _selectedRisk;
    /// <summary>
    /// Ignores a repeated value and any change during editing, so the selection stays on the risk
    /// being edited.
    /// </summary>
    private BaseRiskModel? SelectedRisk
    {
        get => _selectedRisk;
        set
        {
            if (_selectedRisk == value || _isEditing)
                return;

            _selectedRisk = value;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // The flag is set and a render is requested first, so the preview is hidden for the whole
        // load.
        _internalLoading = true;
        await InvokeAsync(StateHasChanged);
        
        // The preview starts out showing only this risk.
        _risks = new List<BaseRiskModel> { Risk };

        var properties = await RisksService.GetAllPropertiesUserCanManage(CompanyId);
        _propertyNameAndConnectionModelList = properties.PropertyNamesAndConnections.Select(p =>
            new PropertyNameAndConnectionModel
            {
                Id = p.Id,
                Name = p.Name,
                CompanyFarmConnectionType = p.CompanyFarmConnectionType
            }).ToList();

        // Runs only for a risk that already has a property, and only if no boundary is loaded yet.
        if (Risk.PropertyId != null && _propertyLocationDto == null)
        {
            var propertyInList = _propertyNameAndConnectionModelList.FirstOrDefault(p => p.Id == Risk.PropertyId.Value);

            // FirstOrDefault gives null when the property is not among those the user can manage.
            // The user then sees an error and is sent to the company's risk list.
            if (propertyInList?.Id == null)
            {
                Snackbar.Add(Resource.YouCannotManageRisksOnThisProperty, Severity.Error); 
                NavigationManager.NavigateTo(PageUrls.Companies.Risks(CompanyId), false, false);
                return;
            }
            
            // Uses the instance from the select's item list rather than the one the risk came
            // with.
            Risk.Property = propertyInList;
            
            if (Risk.Property != null)
            {
                _propertyLocationDto = await PropertyService.GetBoundary(Risk.Property.Id);
            }
        }
        
        _internalLoading = false;
    }

    private async Task OnPropertyChanged(PropertyNameAndConnectionModel? property)
    {
        _internalLoading = true;
        await InvokeAsync(StateHasChanged);
        
        // A cleared select (null) removes both the property id and the property, and the boundary
        // is dropped below.
        Risk.PropertyId = property?.Id;
        Risk.Property = property;

        if (property == null)
        {
            _propertyLocationDto = null;
        }
        else
        {
            _propertyLocationDto = await PropertyService.GetBoundary(property.Id);
        }
        
        // Any change of property discards the old location and empties the preview list, because a
        // location belongs to one property's map.
        Risk.Location = new RiskLocationModel();
        _risks = new List<BaseRiskModel>();
        
        _internalLoading = false;

        await InvokeAsync(StateHasChanged);
        await RiskChanged.InvokeAsync(Risk);
    }

    /// <summary>
    /// Saves by ending the edit and closing the editor. The preview list is first emptied and
    /// rendered, then refilled with the risk and rendered again, so the preview map receives two
    /// new lists in turn. The bounds are refit only after the risk is back, and the edited risk is
    /// then reported through RiskChanged.
    /// </summary>
    private async Task OnMapSaveClicked()
    {
        await TryStopEditing();

        _showFullMapEditor = false;
        _risks = new List<BaseRiskModel>();

        await InvokeAsync(StateHasChanged);
        
        _risks = new List<BaseRiskModel> { Risk };

        await InvokeAsync(StateHasChanged);
        await _viewOnlyRiskMap.SetMapBoundsToRiskLocationsIfLargerThanProperty(Risk);
        await InvokeAsync(StateHasChanged);
        await RiskChanged.InvokeAsync(Risk);
    }

    private async Task OnMapCancelClicked()
    {
        await TryStopEditing();

        _showFullMapEditor = false;
        
        // Puts back the copy taken when the editor opened, or an empty location if there is none.
        Risk.Location = _oldLocation ?? new RiskLocationModel();
        _risks = new List<BaseRiskModel>();

        await InvokeAsync(StateHasChanged);
        
        _risks = new List<BaseRiskModel> { Risk };

        await InvokeAsync(StateHasChanged);
        await _viewOnlyRiskMap.SetMapBoundsToRiskLocationsIfLargerThanProperty(Risk);
        await InvokeAsync(StateHasChanged);
    }

    private async Task OnSetLocationClicked()
    {
        // Without a property and its boundary there is nothing to place the risk on, so the select
        // is validated to show its required message and the editor stays closed.
        if(Risk.Property == null || _propertyLocationDto == null)
        {
            await _propertySelectRef.Validate();
            return;
        }

        _showFullMapEditor = true;

        // Ends any edit still running before the location snapshot is taken.
        await TryStopEditing();

        _oldLocation = Risk.Location.Copy();
        _risks = new List<BaseRiskModel> { Risk };
        // The setter accepts this only if editing has stopped, which TryStopEditing just did
        // unless StopEditing failed.
        SelectedRisk = Risk;

        // The editor map is only rendered after this handler returns, so starting the edit waits
        // for that map's first idle event.
        _toRunOnNextMapIdle.Add(async () =>
        {
            await TryStartEditing();
            await InvokeAsync(StateHasChanged);
        });
    }

    private async Task TryStartEditing()
    {
        // Editing needs a RiskModel selected and no edit already running; a second request is
        // ignored.
        if (_isEditing || SelectedRisk is not RiskModel)
            return;

        // The flag is set before the map is called, so the editor renders as enabled and selection
        // is locked. It is cleared again if StartEditing does not complete successfully.
        _isEditing = true;

        await InvokeAsync(StateHasChanged);
        var startEditing = _riskMapRef.StartEditing();
        await startEditing;

        if (!startEditing.IsCompletedSuccessfully)
        {
            _isEditing = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    private async Task TryStopEditing()
    {
        if (!_isEditing)
            return;

        // Cleared before the map is called, and set back if StopEditing does not complete
        // successfully, so the flag follows the map's real state.
        _isEditing = false; 

        await InvokeAsync(StateHasChanged);
        var stopEditing = _riskMapRef.StopEditing();
        await stopEditing;

        if (!stopEditing.IsCompletedSuccessfully)
        {
            _isEditing = true;
            await InvokeAsync(StateHasChanged);
        }
    }

    private async Task OnMapIdle()
    {
        await InvokeAsync(StateHasChanged);
        
        // Loops over a copy, so the list can be changed during the loop. Each action is removed
        // before it is awaited, so a later idle event while it runs cannot start it again.
        foreach (var t in _toRunOnNextMapIdle.ToList())
        {
            _toRunOnNextMapIdle.Remove(t);
            await t.Invoke();
        }
    }
}
