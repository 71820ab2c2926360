/*
 * Drives a Blazor page that creates a property or edits an existing one. It covers the property's
 * details, boundary, general info entries, managing companies and a boundary preview map.
 * OnInitializedAsync checks the user, loads managing companies and calls RefreshData, which builds
 * _initialModel from the server and copies it into _currentModel. The markup edits _currentModel,
 * and pending general info and company changes are kept in separate add, update, delete and remove
 * lists. Submit validates the form and then either creates the property and navigates away, or
 * sends the edits, deletes, updates and additions in sequence and reloads.
 */
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Newtonsoft.Json;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Common.Geography;
using Portable.Dtos;
using Portable.Dtos.Companies;
using Portable.Dtos.Extensions;
using Portable.Dtos.FarmContent;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using Portable.Dtos.Users;
using Serilog;

using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Maps.Layers;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Nav;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Position = GeoJSON.Net.Geometry.Position;

namespace Brirobex.WebBlazor.Components.Property;

public partial class PropertyInfo : IAsyncDisposable
{
    /// <summary>
    /// Upper bound on general info entries; reaching it turns off
    /// _canAddPropertyGeneralInfoDetails.
    /// </summary>
    private const int MaxGeneralPropertyInfoEntries = 5;
    
    /// <summary>
    /// Snapshot of the last loaded or freshly created state; Cancel restores _currentModel from it
    /// and HasChanges compares against it.
    /// </summary>
    private PropertyInfoEditModel _initialModel;
    /// <summary>
    /// Working copy bound to the form; each save or cancel replaces it with a fresh copy of
    /// _initialModel.
    /// </summary>
    private PropertyInfoEditModel _currentModel;
    private bool _canAddPropertyGeneralInfoDetails;
    private bool _deletePropertyDialogVisible;

    private bool _isLoading;
    private bool _showMap;
    private string _mapError;
    private bool _isSaving;
    private bool _canDelete;
    private bool _canManagePropertyGroup;
    private bool _isPublicProperty;
    private bool _canEditIndustryId;
    /// <summary>
    /// Set by MapLoaded; until then TrySetPreviewBoundary does nothing, so the map is never moved
    /// before it exists.
    /// </summary>
    private bool _boundaryMapLoaded;
    private MapboxMap _boundaryPreviewMap;
    private MudForm _form;
    private NavigationLockPopUp _navigationLock;
    private VisitedPropertyContactModel NewVisitedPropertyContact { get; set; } = new();
    private List<MapLayer> _boundaryPreviewMapLayers = new();
    /// <summary>
    /// Single layer that shows the current boundary on the preview map; TrySetPreviewBoundary
    /// clears it and adds the current geometry again.
    /// </summary>
    private readonly ShapeMapLayer _boundaryPreviewLayer = new("boundary_preview")
    {
        Style = new ShapeMapLayerStyle
        {
            FillColor = "#FFFFFF",
            FillOpacity = 0.25,
            LineColor = "#FFFFFF",
            LineWidth = 2
        }
    };

    /// <summary>
    /// Active company of the logged-in user, captured once in OnInitializedAsync and passed to the
    /// settings and visited property services.
    /// </summary>
    private long _companyId;
    [Inject]
    private IJSRuntime Js { get; set; }
    [Inject]
    private ISnackbar Snackbar { get; set; }
    [Inject]
    private IErrorService ErrorService { get; set; }
    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private ICompanyService CompanyService { get; set; }
    [Inject]
    private ILocationService LocationService { get; set; }
    [Inject]
    private IVisitedPropertiesService VisitedPropertiesService { get; set; }
    [Inject]
    private IPropertyService PropertyService { get; set; }
    [Inject]
    private IPropertySettingsService PropertySettingsService { get; set; }
    [Inject]
    private NavigationManager NavManager { get;set; }

    
    private UserInfoDto _user;

    private List<CompanyNameDto> _managingCompanies = new();
    /// <summary>
    /// Managing companies as the form lists them: the loaded ones plus pending additions. The ones
    /// marked for removal stay in this list.
    /// </summary>
    private List<CompanyNameDto> _newAndExistingManagingCompanies = new();
    private List<CompanyNameDto> _managingCompaniesToAdd = new();
    private List<CompanyNameDto> _managingCompaniesToRemove = new();

    private List<MonitoringCompanyDetailsDto> _monitoringCompanyDetailsDtos = new();

    [Parameter]
    public long? PropertyId { get; set; }
    [Parameter]
    public bool Creating { get; set; }
    [Parameter]
    public bool IsAddingVisitedProperty { get; set; }
    private LocationDto AddressLocation { get; set; }
    private string InitialImageUri { get; set; }
    /// <summary>
    /// Pending general info changes, split into ToAdd, ToUpdate and ToDelete. Submit sends each
    /// non-empty list and then resets the object.
    /// </summary>
    private PropertyGeneralInfoUpdateDto _propertyGeneralInfoUpdates = new();
    /// <summary>
    /// Set from the loaded property info; when it is null while editing, the property counts as a
    /// visited property.
    /// </summary>
    private long? _owningCompanyId;
    private bool _sharePropertyDialogVisible;
    private bool _removeManagingCompanyVisible;
    private CompanyNameDto _managingCompanyToRemove;

    private string IndustryIdLabel(string companyName, string industryIdName)
    {
        // Builds the label from the industry id name (or the address fallback from GetIndustryId),
        // the shared-with text and the company name.
        return $"{GetIndustryId(industryIdName)} {Resources.Resource.SharedWith} {companyName}";
    }

    private List<PropertyGroupDto> PropertyGroups { get; set; }

    /// <summary>
    /// True only once both models exist and the model, the general info or the managing companies
    /// differ from the loaded state.
    /// </summary>
    private bool HasChanges
        => _initialModel != null
           && _currentModel != null
           && (!_initialModel.IsEqual(_currentModel)
               || HasGeneralInfoChanges
               || HasManagingCompanyUpdates
               );

    private bool HasManagingCompanyUpdates => _managingCompaniesToAdd.Count > 0
                                              || _managingCompaniesToRemove.Count > 0;

    private bool HasGeneralInfoChanges => _propertyGeneralInfoUpdates.ToAdd.Any()
                                    || _propertyGeneralInfoUpdates.ToUpdate.Any()
                                    || _propertyGeneralInfoUpdates.ToDelete.Any();

    private bool IsEditingVisitedProperty
    {
        get
        {
            // Editing an existing property that has no owning company is treated as editing a
            // visited property.
            return !Creating && !_owningCompanyId.HasValue;
        }
    }

    private bool UserCanUpdateManagingCompanies
    {
        get
        {
            // The user must be in the owning company (any active company while creating) and also
            // be an admin of that active company.
            if (UserIsActivelyInOwningCompany())
            {
                if (_user.ActiveCompanyId.HasValue)
                {
                    return _user.IsAdminForCompany(_user.ActiveCompanyId.Value);
                }
            }

            return false;
        }
    }

    public async ValueTask DisposeAsync()
    {
        // The preview map is only assigned once the markup renders it, so it may still be null at
        // disposal.
        if (_boundaryPreviewMap != null)
        {
            await _boundaryPreviewMap.DisposeAsync();
        }
    }
    
    
    protected override async Task OnInitializedAsync()
    {
        _user = await UserService.GetLoggedInUserAsync();

        // Users who may not see visited properties are sent to the managed properties page before
        // anything loads.
        if (IsAddingVisitedProperty && !_user.CanSeeVisitedProperties)
        {
            NavManager.NavigateTo(PageUrls.ManagedProperties());
            return;
        }

        if (!_user.ActiveCompanyId.HasValue)
        {
            Snackbar.Add(Resources.Resource.YouHaveNoCompanies, Severity.Error);
            NavManager.NavigateToHome();
            return;
        }

        _companyId = _user.ActiveCompanyId.Value;
        
        // A new property has no managing companies to fetch yet.
        if (!Creating)
        {
            await GetManagingCompanies();
        }

        await RefreshData();
        
        // The map has usually not loaded yet at this point, so this call returns early and the
        // feature is added directly below.
        await TrySetPreviewBoundary();
        if (_currentModel?.Geometries is { } geometryCollection)
        {
            _boundaryPreviewLayer.AddFeature(new Feature(geometryCollection, null, Guid.NewGuid().ToString()));
        }
        
        // The list gets a new instance containing the single preview layer after the data has
        // loaded.
        _boundaryPreviewMapLayers = new List<MapLayer> { _boundaryPreviewLayer };
    }
    
    private async Task MapLoaded()
    {
        _boundaryMapLoaded = true;
        if (_currentModel?.Geometries is { } geometryCollection)
        {
            // Fits the view to the existing boundary with 0.1 padding from Pad.
            var boundingBox = BoundingBox.FromGeometry(geometryCollection);
            boundingBox.Pad(0.1);
            await _boundaryPreviewMap.MoveToBoundingBox(boundingBox);
        }
        else
        {
            // With no boundary yet, the view centres on the device position with a radius of 1000;
            // if geolocation fails, the map keeps its default view.
            var geolocationService = new Darnton.Blazor.DeviceInterop.Geolocation.GeolocationService(Js);
            var position = await geolocationService.GetCurrentPosition();
            if (position.IsSuccess)
            {
                var boundingBox = BoundingBox.FromPositionAndRadius(
                    new Position(position.Position.Coords.Latitude, position.Position.Coords.Longitude),
                    1000);
                await _boundaryPreviewMap.MoveToBoundingBox(boundingBox);
            }
        }
    }
    
    private async Task TrySetPreviewBoundary()
    {
        if (!_boundaryMapLoaded)
        {
            return;
        }
        
        if (_currentModel?.Geometries is not { } geometryCollection)
        {
            return;
        }

        // Clears before adding so that only the latest boundary is shown; each feature gets a new
        // Guid as its id.
        _boundaryPreviewLayer.Clear();
        _boundaryPreviewLayer.AddFeature(new Feature(geometryCollection, null, Guid.NewGuid().ToString()));

        var boundingBox = BoundingBox.FromGeometry(geometryCollection);
        boundingBox.Pad(0.1);
        await _boundaryPreviewMap.MoveToBoundingBox(boundingBox);
    }

    private async Task GetManagingCompanies()
    {
        if (!PropertyId.HasValue)
        {
            LogUnexpectedBehaviorWhenPropertyIdIsNotSet(nameof(GetManagingCompanies));
            return;
        }

        var managingCompanies = await PropertyService.GetManagingCompaniesForProperty(PropertyId.Value);
        // Both fields then hold the same list instance, until GetCompaniesToShare replaces the
        // second one with a new union list.
        _managingCompanies = managingCompanies;
        _newAndExistingManagingCompanies = _managingCompanies;
    }

    private void HandleInfoChanged(PropertyGeneralInfoDto dto)
    {
        // Lookups use the list's IndexOf, so matching follows the equality of
        // PropertyGeneralInfoDto.
        var indexInToAdd = _propertyGeneralInfoUpdates.ToAdd.IndexOf(dto);
        var indexInToUpdate = _propertyGeneralInfoUpdates.ToUpdate.IndexOf(dto);

        // An entry already pending is replaced in place. An unseen entry goes to ToUpdate if it
        // has a server Id and to ToAdd if not, so editing a newly added entry (Id null) keeps it
        // in ToAdd.
        if (indexInToUpdate != -1)
        {
            _propertyGeneralInfoUpdates.ToUpdate[indexInToUpdate] = dto;
        }
        else if (indexInToAdd != -1)
        {
            _propertyGeneralInfoUpdates.ToAdd[indexInToAdd] = dto;
        }
        else
        {
            if (dto.Id.HasValue)
            {
                _propertyGeneralInfoUpdates.ToUpdate.Add(dto);
            }
            else
            {
                _propertyGeneralInfoUpdates.ToAdd.Add(dto);
            }
        }
        // Rerender is scheduled without awaiting, because this handler is synchronous.
        InvokeAsync(StateHasChanged).FireForgetSafely();
    }

    private void AddGeneralInfo()
    {
        // New entries use PropertyId or 0 when creating; CreateProperty sets the real id on them
        // after the property exists.
        var newDto = new PropertyGeneralInfoDto(PropertyId.GetValueOrDefault());
        _currentModel.GeneralInfo.Add(newDto);
        _propertyGeneralInfoUpdates.ToAdd.Add(newDto);
        // Example: with 4 entries, adding one makes 5, which reaches the limit and disables
        // further adds.
        if (_currentModel.GeneralInfo.Count >= MaxGeneralPropertyInfoEntries)
        {
            _canAddPropertyGeneralInfoDetails = false;
        }
    }

    private void DeleteGeneralInfo(PropertyGeneralInfoDto dto)
    {
        // With more than one entry, the entry is removed; the count is then below the limit, so
        // adding is allowed again.
        if (_currentModel.GeneralInfo.Count > 1)
        {
            _currentModel.GeneralInfo.Remove(dto);
            DeleteGeneralInfoIfExisting(dto);
            _canAddPropertyGeneralInfoDetails = true;
        }
        else
        {
            // if there was only one entry left, we need to keep it but wipe anything in it, we can't have zero entries
            DeleteGeneralInfoIfExisting(dto);
            // Replaces the last entry with a blank one for the same property instead of leaving
            // the list empty.
            _currentModel.GeneralInfo[0] = new PropertyGeneralInfoDto(PropertyId.GetValueOrDefault());
        }
        
        InvokeAsync(StateHasChanged).FireForgetSafely();
    }

    private void DeleteGeneralInfoIfExisting(PropertyGeneralInfoDto dto)
    {
        if (_propertyGeneralInfoUpdates.ToAdd.Contains(dto))
        {
            _propertyGeneralInfoUpdates.ToAdd.Remove(dto);
        }

        if (_propertyGeneralInfoUpdates.ToUpdate.Contains(dto))
        {
            _propertyGeneralInfoUpdates.ToUpdate.Remove(dto);
        }
        // The entry is always appended to ToDelete, even when it was only pending addition and was
        // never saved.
        _propertyGeneralInfoUpdates.ToDelete.Add(dto);
    }

    private async Task Cancel()
    {
        _managingCompaniesToAdd.Clear();
        _managingCompaniesToRemove.Clear();
        // Discards pending company changes and restores the loaded company list.
        _newAndExistingManagingCompanies = _managingCompanies;
        _currentModel = _initialModel.Copy();
        // Recomputes the add limit because the restored copy can have a different entry count from
        // the discarded one.
        _canAddPropertyGeneralInfoDetails = _currentModel.GeneralInfo.Count < MaxGeneralPropertyInfoEntries;
        _propertyGeneralInfoUpdates = new PropertyGeneralInfoUpdateDto();

        // Shows the restored boundary on the preview map again.
        await TrySetPreviewBoundary();

        await InvokeAsync(StateHasChanged);
    }

    private async Task Submit()
    {
        try
        {
            _isSaving = true;
            // Renders the saving state before the form is validated and the service calls run.
            await InvokeAsync(StateHasChanged);

            await _form.Validate();
            if (!_form.IsValid)
            {
                Snackbar.Add(Resources.Resource.InvalidFormMessage, Severity.Error);
                return;
            }
            // Form validation does not cover the boundary, so a missing PropertyLocation is
            // checked separately.
            if (_currentModel.PropertyLocation == null)
            {
                Snackbar.Add(Resources.Resource.APropertyBoundaryIsRequired, Severity.Error);
                return;
            }
            if (Creating)
            {
                await CreateProperty();
            }
            else
            {
                // Edit order: property details, then company shares and removals, then a reload of
                // the company list, then general info deletes, updates and adds.
                await UpdateProperty();
                await UpdateManagingCompanies();
                await GetManagingCompanies();

                if (_propertyGeneralInfoUpdates.ToDelete.Any())
                {
                    await PropertyService.DeletePropertyGeneralInfo(PropertyId.Value, _propertyGeneralInfoUpdates);
                }

                if (_propertyGeneralInfoUpdates.ToUpdate.Any())
                {
                    await PropertyService.UpdatePropertyGeneralInfo(PropertyId.Value, _propertyGeneralInfoUpdates);
                }

                if (_propertyGeneralInfoUpdates.ToAdd.Any())
                {
                    // When editing, new entries are kept if their Title is not blank, whatever
                    // their Value; creating also requires a Value.
                    var toAdd = _propertyGeneralInfoUpdates.ToAdd
                        .Where(f => !string.IsNullOrWhiteSpace(f.Title))
                        .ToList();
                    if (toAdd.Count > 0)
                    {
                        _propertyGeneralInfoUpdates.ToAdd = toAdd;
                        await PropertyService.AddPropertyGeneralInfo(PropertyId.Value, _propertyGeneralInfoUpdates);
                    }
                }
            }

            // After a failed create PropertyId is still unset, so pending general info is kept and
            // no reload happens.
            if (PropertyId.HasValue)
            {
                _propertyGeneralInfoUpdates = new();
                await RefreshData();
            }
        }
        finally
        {
            // Runs on every exit path, including validation failures and exceptions, so the saving
            // state is always cleared.
            _isSaving = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    private async Task UpdateManagingCompanies()
    {
        if (!PropertyId.HasValue)
        {
            LogUnexpectedBehaviorWhenPropertyIdIsNotSet(nameof(UpdateManagingCompanies));
            return;
        }
        // Each share and each removal is a separate service call, awaited one at a time, with
        // shares sent before removals.
        foreach (var company in _managingCompaniesToAdd)
        {
            await PropertyService.SharePropertyWithCompany(PropertyId.Value, company.Id);
        }

        foreach (var company in _managingCompaniesToRemove)
        {
            await PropertyService.RemoveManagingCompanyFromProperty(PropertyId.Value, company.Id);
        }

        // Clearing makes HasManagingCompanyUpdates false again after the calls.
        _managingCompaniesToAdd.Clear();
        _managingCompaniesToRemove.Clear();
    }

    private async Task UpdateProperty()
    {
        // The DTO, including the time zone lookup, is built before the PropertyId check.
        var dto = await MakePropertyInfoUpdateDto();
        if (!PropertyId.HasValue)
        {
            LogUnexpectedBehaviorWhenPropertyIdIsNotSet(nameof(UpdateProperty));
            return;
        }

        var response = await PropertySettingsService.EditPropertyInfo(
            _companyId,
            PropertyId.Value, 
            dto);

        (_mapError, var errorCodes) = response.Content.HandlePropertyErrors(response);
        ErrorService.RaiseError(errorCodes);

        if (!response.ErrorCodes.Any())
        {
            Snackbar.Add(Resources.Resource.PropertyInfoUpdated, Severity.Success);
            // Must run before RefreshData, which rebuilds both models from the server so their
            // group ids would then match.
            CheckAndNotifyIfPropertyChanged();
            await RefreshData();
        }
    }

    private void CheckAndNotifyIfPropertyChanged()
    {
        // Group id -1 stands for the Default entry that RefreshData adds; a change between any two
        // ids, including to or from -1, triggers the notification.
        var initialGroupId = _initialModel?.PropertyGroup?.GroupId;
        var currentGroupId = _currentModel?.PropertyGroup?.GroupId;
        if (initialGroupId != currentGroupId)
        {
            PropertyService.SendGroupChanged();
        }
    }

    private async Task CreateProperty()
    {
        // The time zone is looked up from the geo-fence centre's latitude and longitude.
        var timeZone = await PropertyService.GetTimeZoneForLatLong(
            _currentModel.PropertyLocation.GeoFenceCentre.Latitude,
            _currentModel.PropertyLocation.GeoFenceCentre.Longitude);
        
        // The boundary is sent as JSON text of the geo-fence. The Default group id -1 becomes
        // null, and null property types become an empty list.
        var createDto = new CreatePropertyDto
        {
            Name = _currentModel.PropertyName,
            Address = _currentModel.Address,
            Boundary = JsonConvert.SerializeObject(_currentModel.PropertyLocation.GeoFence),
            PropertyTypes = _currentModel.PropertyTypes?.ToList() ?? new List<BriroBex.Portable.Common.Enums.FarmType>(),
            PropertyGroupId = _currentModel.PropertyGroup?.GroupId == -1 ? null : _currentModel.PropertyGroup?.GroupId,
            TimeZone = timeZone
        };

        // Image bytes are only read and sent when the model has an image Uri.
        if (!string.IsNullOrWhiteSpace(_currentModel.PropertyImage?.Uri))
        {
            createDto.ImageBytes = (await _currentModel.PropertyImage.ToImageToAddDto()).Image;
        }

        Response<CreatePropertyResponseDto> result;
        if (IsAddingVisitedProperty)
        {
            // Visited properties are created as private properties for the active company,
            // together with the contact entered on the form and the industry id.
            result = await VisitedPropertiesService.CreatePrivateProperty(_companyId, new CreatePrivatePropertyDto
            {
                Address = createDto.Address,
                Boundary = createDto.Boundary,
                Contact = new ContactDto
                {
                    Email = NewVisitedPropertyContact.Email,
                    FirstName = NewVisitedPropertyContact.FirstName,
                    LastName = NewVisitedPropertyContact.LastName,
                    PhoneNumber = NewVisitedPropertyContact.FullPhoneNumber
                },
                ImageBytes = createDto.ImageBytes,
                Name = createDto.Name,
                PropertyTypes = createDto.PropertyTypes,
                TimeZone = createDto.TimeZone,
                IndustryId = _currentModel.IndustryId
            });
        }
        else
        {
            result = await PropertyService.CreateProperty(createDto);
        }

        (_mapError, var errorCodes) = result.Content.HandlePropertyErrors(result);
        ErrorService.RaiseError(errorCodes);

        if (result.ErrorCodes.Any())
        {
            return;
        }

        // A response without errors but also without an id is reported as an Unknown error and
        // stops the flow.
        if (result.Content.PropertyId == null)
        {
            ErrorService.RaiseError(BriroBex.Portable.Common.Enums.ErrorCode.Unknown);
            return;
        }

        PropertyId = result.Content.PropertyId;
        // Pending company shares need the new PropertyId, so they run only after creation
        // succeeds.
        await UpdateManagingCompanies();

        if (_propertyGeneralInfoUpdates.ToAdd.Any())
        {
            // Only entries whose Title and Value are both filled are sent; each one is stamped
            // with the new PropertyId because it was created with 0.
            var toAdd = _propertyGeneralInfoUpdates.ToAdd
                .Where(f => !string.IsNullOrWhiteSpace(f.Title) && !string.IsNullOrWhiteSpace(f.Value))
                .ToList();
            if (toAdd.Count > 0)
            {
                _propertyGeneralInfoUpdates.ToAdd = toAdd;
                foreach (PropertyGeneralInfoDto property in _propertyGeneralInfoUpdates.ToAdd)
                {
                    property.PropertyId = PropertyId;
                }
                await PropertyService.AddPropertyGeneralInfo(PropertyId.Value, _propertyGeneralInfoUpdates);
            }
        }

        if (IsAddingVisitedProperty)
        {
            if (result.Content.PropertyAlreadyExists)
            {
                // The already-exists warning stays visible for 20000 ms.
                Snackbar.Add(Resources.Resource.PropertyAlreadyExists, Severity.Warning, config => config.VisibleStateDuration = 20000);
            }
            else
            {
                Snackbar.Add(Resources.Resource.PropertyCreated, Severity.Success);
            }

            if (_navigationLock != null)
            {
                // Lets the redirect after creation past the unsaved-changes navigation lock.
                _navigationLock.BypassForInternalNavigation = true;
            }
            NavManager.NavigateTo(PageUrls.VisitedProperties(result.Content.PropertyId.Value));
        }
        else
        {
            Snackbar.Add(Resources.Resource.PropertyCreated, Severity.Success);

            if (_navigationLock != null)
            {
                _navigationLock.BypassForInternalNavigation = true;
            }
            NavManager.NavigateTo(PageUrls.Properties.Settings(result.Content.PropertyId.Value));
        }
    }
    
    private async Task<PropertyInfoUpdateDto> MakePropertyInfoUpdateDto()
    {
        var timeZone = await PropertyService.GetTimeZoneForLatLong(
            _currentModel.PropertyLocation.GeoFenceCentre.Latitude,
            _currentModel.PropertyLocation.GeoFenceCentre.Longitude);
        
        var name = _currentModel.PropertyName;
        var address = _currentModel.Address;
        var isAlertingDisabled = _currentModel.IsAlertingDisabled;
        var propertyTypes = _currentModel.PropertyTypes.ToList();
        // The Default group id -1 is sent as null, as in CreateProperty.
        var propertyGroupId = _currentModel.PropertyGroup?.GroupId == -1 ? null : _currentModel.PropertyGroup?.GroupId;
        
        var dto = new PropertyInfoUpdateDto(
            name,
            address,
            isAlertingDisabled,
            propertyTypes,
            propertyGroupId,
            _currentModel.PropertyLocation,
            timeZone)
        {
            IndustryId = _currentModel.IndustryId
        };

        if (_currentModel?.MonitoringCompanyDetails is not null)
        {
            dto.MonitoringCompanyDetails = _currentModel.MonitoringCompanyDetails;
        }
        
        // The image is only uploaded when its Uri differs from the one loaded, so an unchanged
        // image is not sent again.
        if (!string.IsNullOrWhiteSpace(_currentModel?.PropertyImage?.Uri)
            && _currentModel.PropertyImage.Uri != InitialImageUri)
        {
            dto.ImageBytes = (await _currentModel.PropertyImage.ToImageToAddDto()).Image;
        }

        return dto;
    }

    private async Task RefreshData()
    {
        if (Creating)
        {
            // With company id 0 no groups are requested and only the Default group is offered,
            // added at the end of the list unsorted.
            var groups = _companyId != 0 ? 
                await CompanyService.GetPropertyGroups(_companyId) :
                    new List<PropertyGroupDto>();
            var defaultGroup = new PropertyGroupDto
            {
                GroupId = -1,
                GroupName = Resources.Resource.Default
            };
            groups.Add(defaultGroup);
            _initialModel = new PropertyInfoEditModel
            {
                PropertyGroup = defaultGroup
            };
            // A new property starts with one blank general info entry, matching the rule in
            // DeleteGeneralInfo that the list is never empty.
            _initialModel.GeneralInfo.Add(new PropertyGeneralInfoDto(PropertyId.GetValueOrDefault()));
            _currentModel = _initialModel.Copy();
            _canAddPropertyGeneralInfoDetails = true;
            _canManagePropertyGroup = true;
            PropertyGroups = groups;

            if (IsAddingVisitedProperty)
            {
                _canEditIndustryId = true;
                // Resets the visited property contact so a new property starts with an empty
                // contact.
                NewVisitedPropertyContact = new();
            }

            return;
        }
        
        _isLoading = true;

        if (!PropertyId.HasValue)
        {
            _isLoading = false;
            LogUnexpectedBehaviorWhenPropertyIdIsNotSet(nameof(RefreshData));
            return;
        }
        var response = await PropertySettingsService.GetPropertyInfo(_companyId, PropertyId.Value);
        if (response.ErrorCodes.Any() || response.Content == null)
        {
            // A property that no longer exists sends the user home, bypassing the navigation lock;
            // other errors go only to the error service.
            if (response.ErrorCodes.Contains(BriroBex.Portable.Common.Enums.ErrorCode.PropertyNotFound))
            {
                if (_navigationLock != null)
                {
                    _navigationLock.BypassForInternalNavigation = true;
                }
                NavManager.NavigateToHome();
            }
            ErrorService.HandleAnyErrors(response);
            return;
        }

        var propertyInfoDto = response.Content;
        _owningCompanyId = propertyInfoDto.OwningCompanyId;
        _canDelete = propertyInfoDto.CanDelete;
        _canManagePropertyGroup = propertyInfoDto.CanManagePropertyGroup;
        _isPublicProperty = propertyInfoDto.IsPublicProperty;
        // Public properties make the industry id read-only.
        _canEditIndustryId = !_isPublicProperty;
        // Adds the Default group (id -1) to the server list before the list is sorted by name.
        propertyInfoDto.PropertyGroups.Add(new PropertyGroupDto
        {
            GroupId = -1,
            GroupName = Resources.Resource.Default
        });
        PropertyGroups = propertyInfoDto.PropertyGroups.OrderBy(g => g.GroupName).ToList();
        InitialImageUri = propertyInfoDto.ImageUri;

        var geometries = await PropertyService.GetBoundary(PropertyId.Value);

        // A property with no group falls back to id -1, so the lookup selects the Default entry.
        var groupId = propertyInfoDto.PropertyGroupId ?? -1;
        var group = PropertyGroups?.FirstOrDefault(pg => pg.GroupId == groupId);

        var image = !string.IsNullOrWhiteSpace(propertyInfoDto.ImageUri) ? new Portable.Dtos.Images.ImageDto { Uri = propertyInfoDto.ImageUri } : null;
        _initialModel = propertyInfoDto.ToModel(geometries, group, image);
        // Ensures at least one entry, the same rule as in the creating branch.
        if (_initialModel.GeneralInfo.Count == 0)
        {
            _initialModel.GeneralInfo.Add(new PropertyGeneralInfoDto(PropertyId.GetValueOrDefault()));
        }

        _currentModel = _initialModel.Copy();
        _canAddPropertyGeneralInfoDetails = _currentModel.GeneralInfo.Count < MaxGeneralPropertyInfoEntries;
        
        _isLoading = false;
    }

    private string GetIndustryId(string industryIdName)
    {
        if (string.IsNullOrWhiteSpace(industryIdName))
        {
            // A blank industry id name falls back to the address resource text.
            return Resources.Resource.Address;
        }
        return industryIdName;
    }

    private async Task SetBoundaryClicked()
    {
        // The address is geocoded only when it is filled in and differs from the loaded address;
        // otherwise AddressLocation is cleared.
        if (!string.IsNullOrWhiteSpace(_currentModel?.Address) && (_currentModel.Address != _initialModel?.Address))
        {
            var geolocationService = new Darnton.Blazor.DeviceInterop.Geolocation.GeolocationService(Js);
            var position = await geolocationService.GetCurrentPosition();
            // The device position, when available, is passed along with the address; if
            // geolocation fails, null latitude and longitude are passed.
            var (lat, lon) = position.IsSuccess ? (position.Position.Coords.Latitude, position.Position.Coords.Longitude) : ((double?)null, (double?)null);
            AddressLocation = await LocationService.GetLocationFromAddress(
                _currentModel.Address,
                lat,
                lon);
        }
        else
        {
            AddressLocation = null;
        }
        _showMap = true;
    }
    
    private async Task PropertyLocationChanged(PropertyLocationDto locationDto)
    {
        _currentModel.PropertyLocation = locationDto;

        // Each feature is flattened to polygons and each polygon gets its own bounding box. A
        // multi-part boundary therefore gives several boxes, and the range check runs on them.
        var boxes = _currentModel.PropertyLocation.GeoFence.Features.SelectMany(f =>
            f.Geometry.FlattenToPolygons().Select(BoundingBox.FromGeometry))
        .ToList();

        // An empty _mapError means the boxes passed the range check with 1000, the same figure the
        // error message formats.
        _mapError = BriroBex.Portable.Common.Utils.GeographyUtils.IsDistanceBetweenEachBoundingBoxInRange(boxes, 1000)
            ? string.Empty
            : string.Format(Resources.Resource.PropertyBoundariesMoreThanXMetersApart, 1000);

        await TrySetPreviewBoundary();
    }

    private async Task GetQrCode(bool withFrame)
    {
        if (!PropertyId.HasValue)
        {
            LogUnexpectedBehaviorWhenPropertyIdIsNotSet(nameof(GetQrCode));
            return;
        }
        var qrCodeBytes = await PropertySettingsService.GetPropertyQrCode(PropertyId.Value, withFrame);
        var downloadService = await InteropWrappers.DownloadFileWrapper.CreateInstance(Js);
        var fileName = _currentModel.PropertyName;
        // With a frame the file is saved as .pdf, without one as .png, named after the property
        // name.
        if (withFrame)
        {
            fileName += ".pdf";
        }
        else
        {
            fileName += ".png";
        }
        await downloadService.DownloadAs(fileName, qrCodeBytes);
    }

    private void GetCompaniesToShare(List<CompanyNameDto> selectedCompanies)
    {
        // Except skips companies already pending addition, so choosing a company twice adds it
        // only once.
        var companiesToAdd = selectedCompanies.Except(_managingCompaniesToAdd);
        _managingCompaniesToAdd.AddRange(companiesToAdd);

        // Builds a new list of the loaded companies plus the pending additions, so the two fields
        // no longer share one instance.
        _newAndExistingManagingCompanies = _managingCompanies.Union(_managingCompaniesToAdd).ToList();
    }

    private bool UserIsActivelyInOwningCompany()
    {
        if (Creating)
        {
            return _user is not null && _user.ActiveCompanyId != null;
        }
        return _user is not null && _user.ActiveCompanyId != null && _user.ActiveCompanyId == _owningCompanyId;
    }

    private void ToggleCompanyManagesProperty(CompanyNameDto company)
    {
        // A company not yet marked for removal opens the confirm dialog; one already marked is
        // taken off the removal list, which undoes the removal.
        if (!_managingCompaniesToRemove.Contains(company))
        {
            _managingCompanyToRemove = company;
            _removeManagingCompanyVisible = true;
        }
        else
        {
            _managingCompaniesToRemove.Remove(company);
            // The new list has the same items; only the field's reference changes.
            _newAndExistingManagingCompanies = new List<CompanyNameDto>(_newAndExistingManagingCompanies);
        }
    }

    private void RemoveAddedManagingCompany(CompanyNameDto company)
    {
        // Undoes a pending addition, removing the company from both the pending list and the
        // displayed list.
        _managingCompaniesToAdd.Remove(company);
        _newAndExistingManagingCompanies.Remove(company);
        _newAndExistingManagingCompanies = new List<CompanyNameDto>(_newAndExistingManagingCompanies);
    }

    private void RemoveManagingCompany(CompanyNameDto company)
    {
        // The company stays in the displayed list and is only recorded for removal on the next
        // Submit.
        _managingCompaniesToRemove.Add(company);
        _newAndExistingManagingCompanies = new List<CompanyNameDto>(_newAndExistingManagingCompanies);
    }

    private void OnDelete()
    {
        NavManager.NavigateTo(PageUrls.ManagedProperties());
    }

    private void LogUnexpectedBehaviorWhenPropertyIdIsNotSet(string method)
    {
        // Only logs; each caller then returns without doing its work.
        Log.Error("Method {MethodName} required a property Id but the Id is not set, the method is return earlier but could left user in a confusing state and require fixup for better UI/UX",
            method);
    }
}
