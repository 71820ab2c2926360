/*
 * Handles one step of working through suggested properties. The user either links the suggestion
 * to an existing property found by searching AdminProperties, or creates a new property pre-filled
 * from the suggestion, then edits it in the details and map child components and submits. Picking
 * a search result, pressing the add button and parameter changes all move _pageState between
 * Undecided, Linking and Creating, and BuildRenderTree shows the editors only in the last two.
 * Next validates the children, creates or edits the property on the server, then converts the
 * suggestion into a monitor. Success, Skip and Skip All all hand control back to the parent
 * through callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Property;
using Brirobex.WebBlazor.Components.Registration;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Setup;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Extensions;
using Portable.Dtos.FarmContent;
using Portable.Dtos.MonitoredProperties;
using Portable.Dtos.Properties;
using Serilog;
using Brirobex.WebBlazor.Components.Inputs.Select;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Setup;

public class LinkSuggestedProperty : ComponentBase
{
    /// <summary>
    /// Where the page stands for the current suggestion. Undecided has nothing chosen, Linking
    /// means an existing property was picked and its info loaded into the editors, and Creating
    /// means a new property is being drafted from the suggestion. The value is passed to both child
    /// editors as their State.
    /// </summary>
    public enum SuggestedPropertyState
    {
        Undecided = 0,
        Creating = 1,
        Linking = 2
    }

    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private IErrorService ErrorService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private IPropertyService PropertyService { get; set; }
    [Inject] private ISuggestedPropertyService SuggestedPropertyService { get; set; }
    [Inject] private IPropertySettingsService PropertySettingsService { get; set; }
    
    /// <summary>
    /// Completed the first time OnParametersSetAsync sees a non-null AdminProperties, since the
    /// tracked copy starts null. It is never replaced, so ResetSelectedProperty waits only until
    /// the list has arrived once, and returns at once after that.
    /// </summary>
    private TaskCompletionSource<bool> _isAdminPropertiesSetCompletionSource = new();

    /// <summary>
    /// Gates the search, the add button, the editors and Next; Skip All, Skip and the note render
    /// either way.
    /// </summary>
    [Parameter] public bool PropertyApproved { get; set; }
    [Parameter] public SuggestedPropertyModel SuggestedPropertyModel { get; set; }
    
    [Parameter] public EventCallback NextAction { get; set; }
    [Parameter] public EventCallback SkipAllAction { get; set; }
    
    [Parameter]
    public List<PropertyIndustryIdDto> AdminProperties { get; set; }
    /// <summary>
    /// Disables only the Skip button; Skip All stays enabled.
    /// </summary>
    [Parameter] public bool DisableSkip { get; set; }

    /// <summary>
    /// Last AdminProperties reference seen. The comparison is by reference, so adding to the same
    /// list, as SubmitCreateProperty does, does not count as a change.
    /// </summary>
    private List<PropertyIndustryIdDto> _adminProperties;
    private LocationDto _suggestedLocation;
    private bool _pageLoading;
    private SuggestedPropertyState _pageState;
    /// <summary>
    /// Working copy of the property shown in the details and map editors. LinkProperty fills it
    /// from the server and CreateProperty from the suggestion; the submit methods read it back. It
    /// is null while Undecided.
    /// </summary>
    private PropertyInfoDto _propertyForEdit;
    /// <summary>
    /// Captured references to the child editors. They are assigned only once the editors have
    /// rendered, which happens only while IsCreatingOrEditing. Next and the submit methods read
    /// their validity, geofence and property types.
    /// </summary>
    private CreateOrEditSuggestedPropertyDetails _createOrEditSuggestedPropertyDetails;
    private CreateOrEditSuggestedPropertyMap _createOrEditSuggestedPropertyMap;

    private PropertyIndustryIdDto _selectedProperty;
    /// <summary>
    /// Last-seen parameter values, so OnParametersSetAsync reacts only when the parent passes a
    /// different value or reference.
    /// </summary>
    private bool _propertyApproved;
    private SuggestedPropertyModel _suggestedPropertyModel;
    /// <summary>
    /// Zero until OnInitializedAsync reads the user's active company, and it stays zero if the user
    /// has none.
    /// </summary>
    private long _activeCompanyId;

    /// <summary>
    /// Linking counts as editing because a picked property's info is loaded into the same editors
    /// and saved back by SubmitEditProperty.
    /// </summary>
    private bool IsCreatingOrEditing => _pageState is SuggestedPropertyState.Creating or SuggestedPropertyState.Linking;
    /// <summary>
    /// In Creating, the new draft in _propertyForEdit satisfies this even though SelectedProperty
    /// is null, so Next is enabled for a property that does not exist yet.
    /// </summary>
    private bool NoPropertySelected => _propertyForEdit == null && SelectedProperty == null;

    /// <summary>
    /// Sequence numbers are fixed literals, including inside the conditional branches, so Blazor's
    /// diff can match the same element across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (PropertyApproved)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "link-suggested-properties-content");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "link-properties-section-one");

            builder.OpenComponent<BrirobexText>(4);
            builder.AddComponentParameter(5, "Color", (FontColor?)FontColor.Dark);
            builder.AddComponentParameter(6, "Class", "mb-1");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.SelectAPropertyToLinkToInBrirobex)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexSelect<PropertyIndustryIdDto>>(8);
            // The search runs locally. GetPropertiesForSearchText filters AdminProperties in
            // memory and returns an already completed task.
            builder.AddComponentParameter(9, "GetServerData", new Func<string, Task<List<PropertyIndustryIdDto>>>(GetPropertiesForSearchText));
            builder.AddComponentParameter(10, "ToStringFunc", new Func<PropertyIndustryIdDto, string>(dto => dto.Name));
            builder.AddComponentParameter(11, "Label", Resource.Search);
            builder.AddComponentParameter(12, "Clearable", true);
            builder.AddComponentParameter(13, "Searchable", true);
            builder.AddComponentParameter(14, "SelectedItem", SelectedProperty);
            // Choosing an item runs the SelectedProperty setter, which starts loading the
            // property. Clearing the field returns the page from Linking to Undecided.
            builder.AddComponentParameter(15, "SelectedItemChanged", EventCallback.Factory.Create<PropertyIndustryIdDto>(this, value => SelectedProperty = value));
            builder.AddComponentParameter(16, "ChildContent", (RenderFragment<PropertyIndustryIdDto>)(context => item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "d-flex flex-column");

                item.OpenComponent<BrirobexText>(2);
                item.AddComponentParameter(3, "Weight", FontWeight.Bold);
                item.AddAttribute(4, "ChildContent", (RenderFragment)(b => b.AddContent(0, context.Name)));
                item.CloseComponent();

                item.OpenComponent<BrirobexText>(5);
                item.AddComponentParameter(6, "Weight", FontWeight.Regular);
                item.AddAttribute(7, "ChildContent", (RenderFragment)(b => b.AddContent(0, context.Address)));
                item.CloseComponent();

                // The third line shows the industry id recorded for the suggesting company. For
                // example, an entry for that company with IndustryId "A-17" renders
                // "CompanyIndustryIdName: A-17". A missing or blank id, or ShowIndustryIdField
                // off, leaves just the name and address.
                var industryId = context.IndustryIds
                    .FirstOrDefault(dto => dto.MonitoringCompanyId == SuggestedPropertyModel.Dto.SuggestingCompanyId)
                    ?.IndustryId;
                if (SuggestedPropertyModel.ShowIndustryIdField && !string.IsNullOrWhiteSpace(industryId))
                {
                    item.OpenComponent<BrirobexText>(8);
                    item.AddComponentParameter(9, "Weight", FontWeight.Regular);
                    item.AddAttribute(10, "ChildContent", (RenderFragment)(b => b.AddContent(0, SuggestedPropertyModel.CompanyIndustryIdName + ": " + industryId)));
                    item.CloseComponent();
                }

                item.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "add-property-container");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "d-flex flex-column");

            builder.OpenComponent<BrirobexText>(21);
            builder.AddComponentParameter(22, "Color", (FontColor?)FontColor.Primary);
            builder.AddComponentParameter(23, "Size", FontSize.Large);
            builder.AddComponentParameter(24, "Weight", FontWeight.Bold);
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.PropertyNotInBrirobex)));
            builder.CloseComponent();

            builder.OpenComponent<BrirobexText>(26);
            builder.AddComponentParameter(27, "Color", (FontColor?)FontColor.Grey);
            builder.AddComponentParameter(28, "Weight", FontWeight.Regular);
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.PropertyNotInBrirobexHint)));
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenComponent<BrirobexButton>(30);
            builder.AddComponentParameter(31, "Type", ButtonType.Secondary);
            builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateProperty));
            // Disabled only while Creating, so the draft cannot be reset by pressing add again.
            // From Linking, pressing it switches the page to a fresh draft.
            builder.AddComponentParameter(33, "Disabled", _pageState == SuggestedPropertyState.Creating);
            builder.AddComponentParameter(34, "ButtonStyle", "font-weight: 600;");
            builder.AddComponentParameter(35, "Size", ButtonSize.Sm);
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.AddProperty)));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<MudDivider>(37);
            builder.AddComponentParameter(38, "Class", "mb-5");
            builder.CloseComponent();

            // The editors are built only in Creating or Linking. Their captured references are
            // what Next and the submit methods call, so those methods depend on this branch having
            // rendered.
            if (IsCreatingOrEditing)
            {
                builder.OpenComponent<CreateOrEditSuggestedPropertyDetails>(39);
                builder.AddComponentParameter(40, "Property", _propertyForEdit);
                builder.AddComponentParameter(41, "CompanyId", SuggestedPropertyModel.Dto.SuggestingCompanyId);
                builder.AddComponentParameter(42, "State", _pageState);
                builder.AddComponentReferenceCapture(43, component => _createOrEditSuggestedPropertyDetails = (CreateOrEditSuggestedPropertyDetails)component);
                builder.CloseComponent();

                builder.OpenComponent<MudDivider>(44);
                builder.AddComponentParameter(45, "Class", "my-5");
                builder.CloseComponent();

                builder.OpenComponent<CreateOrEditSuggestedPropertyMap>(46);
                builder.AddComponentParameter(47, "Property", _propertyForEdit);
                // The suggestion's coordinates, which CreateProperty sets only when both latitude
                // and longitude are present.
                builder.AddComponentParameter(48, "SuggestedLocation", _suggestedLocation);
                builder.AddComponentParameter(49, "State", _pageState);
                builder.AddComponentReferenceCapture(50, component => _createOrEditSuggestedPropertyMap = (CreateOrEditSuggestedPropertyMap)component);
                builder.CloseComponent();

                builder.OpenComponent<MudDivider>(51);
                builder.AddComponentParameter(52, "Class", "mt-5");
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "d-flex gap-6 mt-5 justify-center");

        builder.OpenComponent<BrirobexButton>(55);
        builder.AddComponentParameter(56, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SkipAll));
        builder.AddComponentParameter(58, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(59, "ButtonStyle", "font-weight: 600;");
        builder.AddAttribute(60, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.SkipAll)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(61);
        builder.AddComponentParameter(62, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Skip));
        builder.AddComponentParameter(64, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(65, "ButtonStyle", "font-weight: 600;");
        builder.AddComponentParameter(66, "Disabled", DisableSkip);
        builder.AddAttribute(67, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.SkipThisOne)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "d-flex flex-column align-center");

        builder.OpenComponent<RegImportantNote>(70);
        builder.AddComponentParameter(71, "Class", "mb-9 mt-14");
        builder.AddComponentParameter(72, "Style", "justify-self: center; text-align: center; max-width: 690px;");
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(73);
        builder.AddComponentParameter(74, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
        builder.AddComponentParameter(75, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(76, "Class", "mb-9");
        // Same condition that Next checks before it does anything else.
        builder.AddComponentParameter(77, "Disabled", NoPropertySelected || !PropertyApproved);
        builder.AddComponentParameter(78, "ButtonStyle", "max-width: 360px; width: 90vw; font-weight: 600;");
        builder.AddAttribute(79, "ChildContent", (RenderFragment)(b => b.AddContent(0, Resource.Next)));
        builder.CloseComponent();

        builder.CloseElement();

        // Shows while _pageLoading is true, which Next sets around the server submission.
        builder.OpenComponent<LoadingOverlay>(80);
        builder.AddComponentParameter(81, "IsVisible", _pageLoading);
        builder.CloseComponent();
    }

    /// <summary>
    /// Without an active company, the user sees an error and is sent home, and _activeCompanyId
    /// keeps its default of zero.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var activeCompanyId = (await UserService.GetLoggedInUserAsync()).ActiveCompanyId;
        if (activeCompanyId == null)
        {
            Snackbar.Add(Resource.YouHaveNoCompanies, Severity.Error);
            NavManager.NavigateToHome();
            return;
        }
        _activeCompanyId = activeCompanyId.Value;
    }

    /// <summary>
    /// AdminProperties is handled before SuggestedPropertyModel, so when both arrive in one pass
    /// the completion source is done before ResetSelectedProperty awaits it.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (AdminProperties != _adminProperties)
        {
            _adminProperties = AdminProperties;
            // TrySetResult rather than SetResult because the list can change again after the
            // source is complete. Those later calls do nothing instead of throwing.
            _isAdminPropertiesSetCompletionSource.TrySetResult(true);
        }   
        if (SuggestedPropertyModel != _suggestedPropertyModel)
        {
            _suggestedPropertyModel = SuggestedPropertyModel;

            // If AdminProperties has not arrived yet, this await does not finish until a later
            // parameter pass supplies the list.
            await ResetSelectedProperty();
        }

        if (PropertyApproved != _propertyApproved)
        {
            _propertyApproved = PropertyApproved;
            // An approval change alone triggers no other work, so a render is requested so the
            // gated sections appear or disappear.
            await InvokeAsync(StateHasChanged);
        }
    }

    private PropertyIndustryIdDto SelectedProperty
    {
        get => _selectedProperty;
        // Only a change of reference does anything. A non-null value starts LinkProperty on the
        // renderer without awaiting it, so the setter returns at once and the load finishes and
        // re-renders later. Writing _selectedProperty directly, as LinkProperty does on failure,
        // skips all of this.
        set
        {
            if (value != _selectedProperty)
            {
                _selectedProperty = value;

                // Clearing the selection also drops an existing property's edit copy. A new
                // property being created is left as it was.
                if (value == null)
                {
                    if (_pageState == SuggestedPropertyState.Linking)
                    {
                        _pageState = SuggestedPropertyState.Undecided;
                        _propertyForEdit = null;
                    }
                    return;
                }

                //non common autocomplete, don't await 
                #pragma warning disable CS4014
                InvokeAsync(async () => await LinkProperty(value));
            }
        }
    }

    /// <summary>
    /// Loads the chosen property's info for the active company and makes it the edit copy. Its
    /// monitoring company details are cut down to one entry for the suggesting company: the
    /// existing entry if there is one, otherwise one built from the suggestion. For example, with
    /// entries for companies 4 and 9 and suggesting company 9, only company 9's entry stays; with
    /// an entry only for 4, it is replaced by a new one for 9.
    /// </summary>
    private async Task LinkProperty(PropertyIndustryIdDto property)
    {
        if (property == null)
        {
            return;
        }
        
        _pageState = SuggestedPropertyState.Linking;
            
        var propertyInfoResponse = await PropertySettingsService.GetPropertyInfo(_activeCompanyId, property.Id);
        if (propertyInfoResponse.ErrorCodes.Any())
        {
            ErrorService.HandleAnyErrors(propertyInfoResponse);
            _pageState = SuggestedPropertyState.Undecided;
            _propertyForEdit = null;
            // Writes the backing field rather than the property, so the setter's reset logic and
            // another LinkProperty call are not triggered.
            _selectedProperty = null;
            await InvokeAsync(StateHasChanged);
            return;
        }

        _propertyForEdit = propertyInfoResponse.Content;

        // Null when the property has no details list. The test below is "!= true", so null is
        // treated like no match.
        var monitoringCompanyDetailsForCurrentCompany = _propertyForEdit.MonitoringCompanyDetails?.Where(c => c.CompanyId.HasValue).Select(c => c.CompanyId.Value).Contains(SuggestedPropertyModel.Dto.SuggestingCompanyId);

        if (monitoringCompanyDetailsForCurrentCompany != true)
        {
            _propertyForEdit.MonitoringCompanyDetails = new List<MonitoringCompanyDetailsDto>
            {
                GetMonitoringCompanyDetailsDto(SuggestedPropertyModel)
            };
        }
        else
        {
            _propertyForEdit.MonitoringCompanyDetails = new List<MonitoringCompanyDetailsDto>
            {
                _propertyForEdit.MonitoringCompanyDetails.FirstOrDefault(c => c.CompanyId == SuggestedPropertyModel.Dto.SuggestingCompanyId)  
            };
        }


        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Clearing the selection first goes through the setter, so a linked property's edit copy is
    /// dropped before the draft replaces it. The draft takes the suggestion's name and address and
    /// one details entry for the suggesting company.
    /// </summary>
    private void CreateProperty()
    {
        SelectedProperty = null;
        _pageState = SuggestedPropertyState.Creating;
        _propertyForEdit = new PropertyInfoDto
        {
            PropertyName = SuggestedPropertyModel.Dto.PropertyName,
            Address = SuggestedPropertyModel.Dto.PropertyAddress,
            MonitoringCompanyDetails = new List<MonitoringCompanyDetailsDto>
            {
                GetMonitoringCompanyDetailsDto(SuggestedPropertyModel)
            }
        };

        if (SuggestedPropertyModel.Dto.Latitude != null && SuggestedPropertyModel.Dto.Longitude != null)
        {
            _suggestedLocation = new LocationDto(SuggestedPropertyModel.Dto.Latitude.Value, SuggestedPropertyModel.Dto.Longitude.Value);
        }
        
        #pragma warning disable CS4014
        // Not awaited; the render is only queued on the renderer.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Preselects an admin property that the suggestion lists as similar, or leaves nothing
    /// selected. The match follows the order of AdminProperties, not the order of the reasons: with
    /// reasons pointing at ids 7 and 12 and AdminProperties ids 3, 12, 7, property 12 is chosen.
    /// The assignment goes through the setter, so a match is then loaded by LinkProperty.
    /// </summary>
    private async Task ResetSelectedProperty()
    {
        // Cleared before the wait, so nothing from the previous suggestion stays selected while
        // the list is awaited.
        SelectedProperty = null;
        await _isAdminPropertiesSetCompletionSource.Task;

        if (AdminProperties != null && AdminProperties.Any())
        {
            // A missing model, Dto or Reasons gives an empty id list, so nothing matches and the
            // selection stays null.
            var reasonIds = SuggestedPropertyModel?.Dto?.Reasons?.Select(r => r.SimilarPropertyId).ToList() ?? [];
            SelectedProperty = AdminProperties.FirstOrDefault(p => reasonIds.Contains(p.Id));   
        }
    }

    private void SkipAll()
    {
        // The parent's callback is started but not awaited.
        SkipAllAction.InvokeAsync();
    }
    
    /// <summary>
    /// Resets this page and tells the parent to move on, then queues a reselection against whatever
    /// SuggestedPropertyModel holds when it runs. Neither NextAction nor the reselection is
    /// awaited.
    /// </summary>
    private void Skip()
    {
        _pageState = SuggestedPropertyState.Undecided;
        _propertyForEdit = null;
        NextAction.InvokeAsync();
        
        #pragma warning disable CS4014
        InvokeAsync(ResetSelectedProperty);
    }
    
    /// <summary>
    /// Works in three stages: the same guard as the button's disabled state, validation of both
    /// editors while creating or linking, then the submission under the loading overlay. Any
    /// exception from the submission is logged and shown as a generic error. Because this runs as
    /// an event callback, Blazor re-renders after it completes, which hides the overlay cleared in
    /// finally.
    /// </summary>
    private async Task Next()
    {
        if (NoPropertySelected || !PropertyApproved)
        {
            Snackbar.Add(Resource.NoPropertySelected, Severity.Error);
            return;
        }

        if (IsCreatingOrEditing)
        {
            // A failed details check only re-renders. A failed map check also shows that a
            // property boundary is required.
            if (! await _createOrEditSuggestedPropertyDetails.IsValid())
            {
                await InvokeAsync(StateHasChanged);
                
                return;
            }
            
            if (!_createOrEditSuggestedPropertyMap.IsValid())
            {
                Snackbar.Add(Resource.APropertyBoundaryIsRequired, Severity.Error);
                await InvokeAsync(StateHasChanged);
                return;
            }
        }

        _pageLoading = true;
        await InvokeAsync(StateHasChanged);

        try
        {
            await ValidateAndSubmitToServer();
        }
        catch (Exception e)
        {
            Log.Error(e, e.Message);
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
        }
        finally
        {
            _pageLoading = false;
        }
    }

    /// <summary>
    /// Saves the property first, creating it in Creating and editing the selected one otherwise,
    /// and stops if that fails; the failure has already been reported. It then converts the
    /// suggestion for the logged-in user, passing the saved property id. Only a successful
    /// conversion records the model in LinkedPropertyModels and moves on.
    /// </summary>
    private async Task ValidateAndSubmitToServer()
    {
        // Cleared first, so a boundary error from an earlier attempt does not stay on the map
        // after this attempt.
        _createOrEditSuggestedPropertyMap.ServerSideError = null;
        
        long propertyId;
        if (_pageState == SuggestedPropertyState.Creating)
        {
            var createPropertyId = await SubmitCreateProperty();
            if (createPropertyId == null)
            {
                return;
            }
            propertyId = createPropertyId.Value;
        }
        else
        {
            propertyId = SelectedProperty.Id;

            // SubmitEditProperty returns true on failure, so true means stop here.
            if (await SubmitEditProperty(propertyId))
            {
                return;
            }
        }

        var loggedInUserInfo = await UserService.GetLoggedInUserAsync();
        // Read from the edit copy, so it carries whatever the editors left in the suggesting
        // company's entry. It is null when that entry is missing.
        var industryIdValue = _propertyForEdit.MonitoringCompanyDetails?.Where(c => c.CompanyId == SuggestedPropertyModel.Dto.SuggestingCompanyId).Select(c => c.IndustryIdValue).FirstOrDefault();
        
        var dto = new ConvertSuggestionToMonitorDto(
                SuggestedPropertyModel.Dto.Id, 
                loggedInUserInfo.UserId, 
                SuggestedPropertyModel.Dto.Email,
                SuggestedPropertyModel.Dto.Phone,
                SuggestedPropertyModel.Dto.SuggestingCompanyId,
                propertyId,
                industryIdValue);
        
        if (await SuggestedPropertyService.Convert(dto))
        {
            SuggestedPropertyService.LinkedPropertyModels.Add(SuggestedPropertyModel);
            
            Skip();//We need to skip away the property so the caller can continue
        }
    }

    /// <summary>
    /// Returns true when the edit failed and the caller must stop, and false on success, the
    /// reverse of a success flag. The time zone is looked up from the geofence centre of the
    /// boundary being edited. A PropertyGroupId of -1 is sent as null, and missing property types
    /// as an empty list.
    /// </summary>
    private async Task<bool> SubmitEditProperty(long propertyId)
    {
        var timeZone = 
            await PropertyService.GetTimeZoneForLatLong(
                _createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation.GeoFenceCentre.Latitude,
                _createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation.GeoFenceCentre.Longitude);
        
        PropertyInfoUpdateDto updateDto = new PropertyInfoUpdateDto(
            _propertyForEdit.PropertyName, 
            _propertyForEdit.Address, 
            _propertyForEdit.IsAlertingDisabled, 
            _createOrEditSuggestedPropertyDetails.PropertyTypes?.ToList() ?? new List<FarmType>(), 
            _propertyForEdit.PropertyGroupId == -1 ? null : _propertyForEdit.PropertyGroupId, 
            _createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation, 
            timeZone);

        var editPropertyInfo = await PropertySettingsService.EditPropertyInfo(_activeCompanyId, propertyId, updateDto);
        if (editPropertyInfo is null)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            return true;
        }

        // The extension on Content turns the response into a message shown on the map and error
        // codes raised through the error service.
        if (editPropertyInfo.ErrorCodes.Any())
        {
            var (message, errorCodes) = editPropertyInfo.Content.HandlePropertyErrors(editPropertyInfo);
            _createOrEditSuggestedPropertyMap.ServerSideError = message;
            ErrorService.RaiseError(errorCodes);
            return true;
        }
        if (editPropertyInfo.Content is null)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates the property and returns its new id. It returns null after reporting a null
    /// response, error codes, or a response with no PropertyId. The boundary is sent as the JSON
    /// form of the map's geofence, and the time zone is looked up from the geofence centre.
    /// </summary>
    private async Task<long?> SubmitCreateProperty()
    {
        var createPropertyTimezone =
            await PropertyService.GetTimeZoneForLatLong(
                _createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation.GeoFenceCentre.Latitude,
                _createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation.GeoFenceCentre.Longitude);

        CreatePropertyDto dto = new CreatePropertyDto
        {
            Name = _propertyForEdit.PropertyName,
            Address = _propertyForEdit.Address,
            Boundary = JsonConvert.SerializeObject(_createOrEditSuggestedPropertyMap.CurrentEditingPropertyLocation.GeoFence),
            PropertyTypes = _createOrEditSuggestedPropertyDetails.PropertyTypes?.ToList() ??
                            new List<FarmType>(),
            TimeZone = createPropertyTimezone
        };

        var createPropertyResponse = await PropertyService.CreateProperty(dto);
        if (createPropertyResponse is null)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            return null;
        }

        if (createPropertyResponse.ErrorCodes.Any())
        {
            var (message, errorCodes) =
                createPropertyResponse.Content.HandlePropertyErrors(createPropertyResponse);
            _createOrEditSuggestedPropertyMap.ServerSideError = message;
            ErrorService.RaiseError(errorCodes);
            return null;
        }
        if (createPropertyResponse.Content?.PropertyId == null)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            return null;
        }

        // The new property is added to the same list object the parent passed as AdminProperties,
        // so later searches find it. The reference is unchanged, so OnParametersSetAsync sees no
        // change. Industry ids come from the details editor's property, skipping entries without a
        // company id.
        var propertyDto = new PropertyIndustryIdDto
        {
            Id = createPropertyResponse.Content.PropertyId.Value,
            Name = dto.Name,
            Address = dto.Address,
            TimeZone = dto.TimeZone,
            IndustryIds = _createOrEditSuggestedPropertyDetails.Property.MonitoringCompanyDetails
                .Where(c => c.CompanyId != null)
                .Select(c => new IndustryIdDto { MonitoringCompanyId = c.CompanyId.Value, IndustryId = c.IndustryIdValue}).ToList()
        };
        
        AdminProperties.Add(propertyDto);

        return createPropertyResponse.Content.PropertyId.Value;
    }

    private void HandlePropertyErrors<T>(IIntersectingPropertiesDto dto, Response<T> response)
    {
        var (messages, errorCodes) = dto.HandlePropertyErrors(response);
        _createOrEditSuggestedPropertyMap.ServerSideError = messages;
        ErrorService.RaiseError(errorCodes);
    }

    /// <summary>
    /// Case-insensitive substring search over name, address and the industry id the suggesting
    /// company recorded, using invariant lower-casing. For example, "north" matches the address "12
    /// North Road". An empty search text matches every property, because every string contains the
    /// empty string.
    /// </summary>
    private Task<List<PropertyIndustryIdDto>> GetPropertiesForSearchText(string searchText)
    {
        string lowercaseSearchText = searchText.ToLowerInvariant();

        return Task.FromResult(AdminProperties.Where(p =>
        {
            var industryIdValue = p.IndustryIds?.FirstOrDefault(dto =>
                    dto?.MonitoringCompanyId == SuggestedPropertyModel?.Dto?.SuggestingCompanyId)
                ?.IndustryId;
            
            return p.Name.ToLowerInvariant().Contains(lowercaseSearchText) ||
                   p.Address.ToLowerInvariant().Contains(lowercaseSearchText) ||
                   (industryIdValue != null && industryIdValue.ToLowerInvariant().Contains(lowercaseSearchText));
        }).ToList());
    }

    /// <summary>
    /// Builds the single details entry that ties the suggesting company to a property, taking the
    /// industry id name, its visibility to property admins and its value from the suggestion.
    /// CreateProperty uses it for a new draft, and LinkProperty uses it when the chosen property
    /// has no entry for that company.
    /// </summary>
    private MonitoringCompanyDetailsDto GetMonitoringCompanyDetailsDto(SuggestedPropertyModel suggestedPropertyModel)
    {
        return new MonitoringCompanyDetailsDto
        {
            CompanyId = suggestedPropertyModel.Dto.SuggestingCompanyId,
            IndustryIdName = suggestedPropertyModel.CompanyIndustryIdName,
            IndustryIdShownToPropertyAdmins = suggestedPropertyModel.ShowIndustryIdField,
            IndustryIdValue = suggestedPropertyModel.Dto.IndustryId,
            Name = suggestedPropertyModel.CompanyName
        };
    }
}
