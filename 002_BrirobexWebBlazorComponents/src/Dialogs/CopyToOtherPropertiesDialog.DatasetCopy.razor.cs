/*
 * Holds the dataset copy logic of the copy dialog. It loads the company's property teams with
 * their property lists, keeps error maps per measurement and per tab, and recomputes
 * _preventSubmit at the end of each change handler. TogglePreventSubmit combines the measurement
 * errors, the tab validation errors, the recommended-text flags, the chosen measurement value and
 * the ticked tabs. BuildWindowTypeMeasurements folds window measurements that have no dataset into
 * per-building entries, attaches them to the chosen tab's model and returns totals keyed by the
 * windows dataset name.
 */
using System.Collections.Immutable;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebShared.Auth.Services.Interfaces;
using Brirobex.WebShared.Common;
using Brirobex.WebShared.Common.Extensions;
using Brirobex.WebShared.Dtos;
using Brirobex.WebShared.Dtos.Users;
using Brirobex.WebBlazor.Components.Resources;
using BriroBex.Blazor.Messenger;
using BriroBex.Portable.Common.Extensions;
using BriroBex.Portable.Dtos.Registration;

namespace Brirobex.WebBlazor.Components.Dialogs;

public partial class CopyToOtherPropertiesDialog
{
    [Inject]
    public IAuthFactoryService AuthFactory { get; set; }
    private PropertyDto _targetProperty;
    private PropertyTeamDto _targetPropertyTeam;
    private PropertyTeamDto _currentPropertyTeam;
    private bool _loading;
    private bool _submitting;
    /// <summary>
    /// Property dropdown lists cached by property team id and filled during initialization.
    /// </summary>
    private readonly Dictionary<long, List<PropertyDto>> _propertyListByPropertyTeamId = new();
    /// <summary>
    /// Measurement errors keyed by lower-cased title. An entry whose text equals If_0_is_selected
    /// does not block submission.
    /// </summary>
    private readonly Dictionary<string, string> _measurementErrors = new();
    private readonly Dictionary<string, List<string>> _validationErrors = new();
    private bool _noChangesExist;
    /// <summary>
    /// Maps each tab's readable name to whether it is ticked; submission needs at least one true
    /// entry.
    /// </summary>
    private readonly Dictionary<string, bool> _tabsWithVisibleChanges = new();
    private int _selectedTabIndex;
    private bool _completed;
    private bool _failure;
    private bool _preventSubmit;
    private bool _hasErrors;
    [Inject]
    public IPropertyService PropertyService { get; set; }

    protected override async Task OnInitializedAsync()
    {
        _loading = true;
        // An exception while loading is logged and swallowed, and _loading is cleared in finally,
        // so the dialog still renders with whatever was loaded.
        try
        {
            _currentPropertyTeam = await PropertyService.GetCurrentPropertyTeam(CurrentProperty.PropertyId!);
            // Teams are fetched only when the property company is set; otherwise _propertyTeams
            // keeps its current value.
            if(CurrentProperty.PropertyCompany != null!)
            {
                _propertyTeams = await PropertyService.GetCompletePropertyTeams((long)CurrentProperty.CompanyId!);
            }
            // With no teams, this is null and the lookup below throws, which ends in the catch.
            PropertyTeamDto firstPropertyTeam = _propertyTeams.FirstOrDefault()!;
            // get property list data
            foreach (var propertyTeam in _propertyTeams)
            {
                var propertyList =
                    await PropertyService.GetCopyPropertiesDropdownData(propertyTeam.PropertyTeamId);
                // Add throws if a team id appears twice in _propertyTeams, which also ends the
                // load in the catch.
                _propertyListByPropertyTeamId.Add(propertyTeam.PropertyTeamId, propertyList!);
            }
            // By default, we choose the first one in the Property Team list
            _targetPropertyTeam = firstPropertyTeam;
            // And then we select the same property name if it exists, otherwise we select the first property in that first team
            var foundProperty = _propertyListByPropertyTeamId[firstPropertyTeam.PropertyTeamId]
                .FirstOrDefault(p => p.Name== CurrentProperty.PropertyDetails.Name);
            // An equal name wins, then the team's first property, then null for an empty list.
            _targetProperty = foundProperty ??  _propertyListByPropertyTeamId[firstPropertyTeam.PropertyTeamId].FirstOrDefault()!;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error performing copy data: " + e.Message);
        }
        finally
        {
            _loading = false;
        }
        
    }

    /// <summary>
    /// On the first render every copy tab is registered as unticked, so submission stays blocked
    /// until TickPropertyTab marks one.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.Property.PascalToReadable()] = false; }
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.BuildingServices.PascalToReadable()] = false; }
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.SiteServices.PascalToReadable()] = false; }
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.SharedDocuments.PascalToReadable()] = false; }
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.GroundsFeatures.PascalToReadable()] = false; }
        if(firstRender) { _tabsWithVisibleChanges[TabCopyOptionEnum.InternalDocuments.PascalToReadable()] = false; }
    }
    /// <summary>
    /// Picks the first cached property of the new team. The submit check is started without
    /// awaiting and does not read the target team.
    /// </summary>
    private void SelectedPropertyTeamChanged(PropertyTeamDto team)
    {
        TogglePreventSubmit();
        // get unit key by property team
        _targetPropertyTeam = _propertyTeams.First(e => e.PropertyTeamId == team.PropertyTeamId);
        // select first unit on key list
        _targetProperty = _propertyListByPropertyTeamId[_targetPropertyTeam.PropertyTeamId].FirstOrDefault()!;
    }
    /// <remarks>
    /// If we uncheck this checkbox, after saving or saving and overwriting we need to refresh tab list page
    /// </remarks>
    private async Task FindingRecommendableDetailsShowTextBelowToggle()
    {
        // Flipping this flag counts as a change, so together with no errors and a ticked tab it
        // allows submission.
        _recommendedDetailsShowTextBelowUpdated = !_recommendedDetailsShowTextBelowUpdated;
        await TogglePreventSubmit();
    }
    private async Task RecommendedTextChanged(string value)
    {
        // Any text change marks the text as edited.
        _recommendedTextUpdated = true;
        await TogglePreventSubmit();
    }
    /// <summary>
    /// Non-measurements are skipped. Errors are keyed by the lower-cased title and replaced on each
    /// call. Invalid input stores a more-than-zero message, and a valid not-applicable measurement
    /// clears its error. A valid applicable one stores the non-blocking If_0_is_selected text when
    /// no value exists yet and one is to be copied; otherwise it stores a more-than-zero message
    /// with the unit.
    /// </summary>
    private async Task ValidateMeasurment(Measurement measurementName)
    {
        if(!measurementName.IsMeasurement)
        {
            return;
        }
        // Area measurements get the unit " m2" and the rest " mm". For example, a valid applicable
        // length titled "Height" with no If_0 case reads "Height", the more-than-zero text and "
        // mm".
        string unit = (measurementName is { IsArea: true }) ? " m2" : " mm";
        // error message
        if(!measurementName.IsValid)
        {
            // Remove comes before Add because Add throws on an existing key.
            _measurementErrors.Remove(measurementName.Title.ToLower());
            _measurementErrors.Add(measurementName.Title.ToLower(), 
                $"{measurementName.Title} {Resource.ShouldBeMoreThanZero}");
        }
        if (measurementName is { NotApplicable: true, IsValid: true })
        {
            _measurementErrors.Remove(measurementName.Title.ToLower());
        }
        if (measurementName is { NotApplicable: false, IsValid: true })
        {
            _measurementErrors.Remove(measurementName.Title.ToLower());
            if (measurementName.IsMeasurement && !measurementName.ExistentValue &&
                (measurementName.MeasurementToCopy != null))
            {
                _measurementErrors[measurementName.Title.ToLower()] = $"{Resource.If_0_is_selected}";
            }
            else
            {
                _measurementErrors[measurementName.Title.ToLower()] = $"{measurementName.Title} {Resource.ShouldBeMoreThanZero}{unit}";
            }
        }
        await TogglePreventSubmit();
    }
    private PropertyDto _propertyDatasetDto { get; set; }
    /// <summary>
    /// Write-only setter for the chosen dataset. It makes sure an option object exists or zeroes
    /// its value; then, for a named dataset, it copies the name and sets MeasurementValue from the
    /// current property's measurables. When the property has measurables for that dataset, a title
    /// containing the parking-spaces label sums AreaM2 and any other title sums LengthMM. Without
    /// such measurables, the common measurable with the same company title supplies its area, or
    /// its length when it has no area.
    /// </summary>
    private PropertyDto PropertyDatasetDto
    {
        set
        {
            _propertyDatasetDto = value;
            // if radio button is changed, reset MeasurementValue to zero
            if(SelectedOptionRadioButton is not { } && _propertyDatasetDto is not { })
            {
                SelectedOptionRadioButton = new CopyDataOptionRadioButtonDto();
            }
            else
            {
                SelectedOptionRadioButton.MeasurementValue = 0;
            }
            // if nothing is selected return
            if(value?.DatasetName == null) return;
            SelectedOptionRadioButton.DatasetName = value.DatasetName;
            // get measurement data
            var measurablesByDatasetId = CurrentProperty.Measurable.GetValueOrDefault(value.DatasetName);
            if(measurablesByDatasetId is { })
            {
                // Example: AreaM2 values 12 and 8 under a parking title give 20; for any other
                // title, LengthMM values 300 and 200 give 500.
                if(_propertyDatasetDto.Title.ToLower().ContainsIgnoreCase(Resource.NumberOfParkingSpaces))
                {
                    SelectedOptionRadioButton.MeasurementValue = measurablesByDatasetId.AreaM2!.Sum();
                }
                else
                {
                    SelectedOptionRadioButton.MeasurementValue = measurablesByDatasetId.LengthMM!.Sum();
                }
            }
            else
            {
                var measurable = CurrentProperty.MeasurableCommon.FirstOrDefault(z =>
                    z.TitleByCompany == _propertyDatasetDto.Title)!;
                SelectedOptionRadioButton.MeasurementValue =
                    measurable is { AreaMSquared: { } } ? measurable.AreaMSquared : measurable.LengthMm!;
            }
        }
    }

    /// <summary>
    /// Folds common window measurables that have no dataset id into windowMeasurables per building,
    /// then attaches the list to the tab named by chosenPage. It returns an empty map when that tab
    /// has no usable dataset or no target view model. Otherwise it returns three entries keyed by
    /// the windows dataset name: the total area, a zero for the table and the first measurable's
    /// area.
    /// </summary>
    private Dictionary<string, decimal> BuildWindowTypeMeasurements(List<Measurable> windowMeasurables,
        List<WindowType> windowTypesBriroBex, string definedBy, TabCopyOptionEnum chosenPage, List<DataSetType> dataSetTypes)
    {
        var windowMeasurablesForDatasetsMissingFromStructure = new List<Measurable>();
        var buildingCommonIds = CurrentProperty.PropertyDetails.BuildingCommon.Select(b => b.BuildingCommonId).ToList();
        // Each measurable without a dataset is matched, ignoring case, by company title against
        // the window measurements of every building; the first common measurable with that title
        // supplies the area and length.
        foreach(var commonWindowMeasurableWithoutId in windowMeasurables.Where(cwm => cwm.DatasetId is null).ToList())
        {
            var measurable = CurrentProperty.MeasurableCommon.First(m => m.MeasurableCommonId == commonWindowMeasurableWithoutId.MeasurableCommonId);
            var sameFirt = CurrentProperty.MeasurableCommon.Where(x => measurable.TitleByCompany == x.TitleByCompany).FirstOrDefault();

            var area = sameFirt?.AreaMSquared;
            var lenght = sameFirt?.LengthMm;
            // create windowMeasurements for BuildingCommon.WindowMeasurements and set the BuildingCommonId
            var buildingCommonWindowMeasurementMatches = CurrentProperty.PropertyDetails.BuildingCommon.SelectMany(b => b.WindowMeasurements)
                .Where(w => w.TitleByCompany.ToLowerInvariant() == commonWindowMeasurableWithoutId.TitleByCompany.ToLowerInvariant()).ToList();

            if(buildingCommonWindowMeasurementMatches.Any())
            {
                foreach(BuildingCommonWindowMeasurementDto? buildingCommonWindowMeasurement in buildingCommonWindowMeasurementMatches)
                {
                    var lenghtAndAreaMatches = CurrentProperty.MeasurableCommon.Where(x => 
                        x.TitleByCompany == buildingCommonWindowMeasurement.TitleByCompany &&
                        x.BuildingCommonId == buildingCommonWindowMeasurement.BuildingCommonId).ToList();
                
                    // Runs once per common measurable with the same title and building, so one
                    // building can add its amount more than once.
                    foreach(var m in lenghtAndAreaMatches)
                    {
                        // Without an area the length is used. A defined measurable adds its length
                        // divided by 1000, so 2500 adds 2.5; an undefined one adds the building
                        // measurement's area.
                        if(area is null)
                        {
                            // A match here needs both the same title and the same building;
                            // unmatched pairs are collected in a separate list.
                            if(windowMeasurables.Any(x => 
                                   x.MeasurementTitle == buildingCommonWindowMeasurement.TitleByCompany &&
                                   x.BuildingCommonId == buildingCommonWindowMeasurement.BuildingCommonId)) //Check for duplicates
                            {
                                windowMeasurables.First(x => 
                                    x.MeasurementTitle == buildingCommonWindowMeasurement.TitleByCompany &&
                                    x.BuildingCommonId == buildingCommonWindowMeasurement.BuildingCommonId).AreaM2 += 
                                    commonWindowMeasurableWithoutId.IsDefined
                                        ? (decimal)lenght! / 1000
                                        : buildingCommonWindowMeasurement.AreaMSquared;
                            }
                            else
                            {
                                windowMeasurablesForDatasetsMissingFromStructure.Add(new Measurable
                                {
                                    AreaM2 = buildingCommonWindowMeasurement.AreaMSquared,
                                    LengthMM = 0,
                                    BuildingCommonId = buildingCommonWindowMeasurement.BuildingCommonId,
                                    
                                    MeasurementTitle = buildingCommonWindowMeasurement.TitleByCompany
                                });
                            }
                        }
                        else
                        {
                            // these are the SUM of the area, not the SUM of the length
                            if(windowMeasurables.Any(x => x.MeasurementTitle == buildingCommonWindowMeasurement.TitleByCompany))
                            {
                                // In the area branch a match needs only the title, unlike the
                                // length branch, which also checks the building.
                                windowMeasurables.First(x => x.MeasurementTitle == buildingCommonWindowMeasurement.TitleByCompany)
                                    .AreaM2 += commonWindowMeasurableWithoutId.IsDefined
                                        ? (decimal)area!
                                        : buildingCommonWindowMeasurement.AreaMSquared;
                            }
                            else
                            {
                                windowMeasurablesForDatasetsMissingFromStructure.Add(new Measurable
                                {
                                    AreaM2 = commonWindowMeasurableWithoutId.IsDefined ? (decimal)area! : buildingCommonWindowMeasurement.AreaMSquared,
                                    LengthMM = 0,
                                    BuildingCommonId = buildingCommonWindowMeasurement.BuildingCommonId,
                                    MeasurementTitle = buildingCommonWindowMeasurement.TitleByCompany
                                });
                            }
                        }
                    }
                }
                // IsValid records whether any building window measurement had the same title.
                commonWindowMeasurableWithoutId.IsValid = true;
            }
            else
            {
                commonWindowMeasurableWithoutId.IsValid = false;
            }
        }

        switch(chosenPage)
        {
            case TabCopyOptionEnum.Property:
                #region Property
                // With a "url" definition, the windows dataset is looked up on the building titled
                // "Building 1". If that dataset has ground measurements, every window measurable
                // takes its PropertyDatasetId; otherwise an empty map is returned.
                if(definedBy == "url")
                {
                    var datasetId = dataSetTypes.FirstOrDefault(x => x.Name == WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME)?.DataSetTypeId;
                    var shouldBeReturn = true; // if this dataset does not exist in BuildingDataset will return windowType
                    var buildingId = CurrentProperty.PropertyDetails.Building.FirstOrDefault(b => b.Title == "Building 1")?.BuildingId;
                    var props = PropertyDatasets.Where(d => d.DatasetTypeId == datasetId);
                    PropertyDataset? propertyDataset = props?
                        .FirstOrDefault(d => d.BuildingId == buildingId);
                    if (propertyDataset is {GroundMeasurement: {Count: > 0 }})
                    {
                        shouldBeReturn = false; // exist it will build with windowType
                        windowMeasurables.ForEach(x => x.DatasetId = propertyDataset.PropertyDatasetId);
                    }

                    if(shouldBeReturn)
                    {
                        return new();
                    }
                }
                #endregion
                break;
            case TabCopyOptionEnum.BuildingServices:
                #region BuildingServices
                if(definedBy == "url")
                {
                    // A "url" definition replaces the dataset id with the windows dataset type id,
                    // and a missing or zero id returns an empty map.
                    CurrentBuildingServices.DatasetId = dataSetTypes.FirstOrDefault(x => x.Name == WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME)
                        ?.DataSetTypeId;
                }

                if(CurrentBuildingServices.DatasetId is null or 0)
                {
                    return new();
                }
                else
                {
                    // Ground measurements are rebuilt from scratch. Every window takes the dataset
                    // id, but only the first window with a given title is added.
                    CurrentBuildingServices.GroundMeasurement = new List<Measurable>();
                    foreach(var window in windowMeasurables)
                    {
                        window.DatasetId = CurrentBuildingServices.DatasetId;
                        if(CurrentBuildingServices.GroundMeasurement is { } && 
                           CurrentBuildingServices.GroundMeasurement.All(
                               groundMeasurament => groundMeasurament.MeasurementTitle != window.MeasurementTitle
                           )
                        )
                        {
                            window.BuildingId = CurrentBuildingServices.BuildingId; //THE BuildingId is necessary for the Size Tally tab
                            CurrentBuildingServices.GroundMeasurement.Add(window);
                        }
                    }
                }

                if(_buildingServicesViewModelFromTargetTeam is null)
                {
                    return new();
                }
                // A target model whose building id is 0 takes the current building's id.
                if(_buildingServicesViewModelFromTargetTeam is { } && _buildingServicesViewModelFromTargetTeam.BuildingId == 0)
                {
                    _buildingServicesViewModelFromTargetTeam.BuildingId = CurrentBuildingServices.BuildingId;
                }
                // When the target has no dataset id, a target with a property dataset id takes the
                // current dataset id; one without gets the current ground measurements appended
                // instead.
                if(_buildingServicesViewModelFromTargetTeam.DatasetId is not { } || !_buildingServicesViewModelFromTargetTeam.DatasetId.HasValue)
                {
                    if(_buildingServicesViewModelFromTargetTeam.PropertyDatasetId != 0)
                    { 
                        _buildingServicesViewModelFromTargetTeam.DatasetId = CurrentBuildingServices.DatasetId;
                    }
                    else
                    {
                        _buildingServicesViewModelFromTargetTeam.GroundMeasurement.AddRange(
                            CurrentBuildingServices.GroundMeasurement);
                    }
                }
                #endregion
                break;
            case TabCopyOptionEnum.SiteServices:
                #region SiteServices
                // Follows the Building Services steps, but the "url" test reads
                // CreatorRuleCommon.DatasetDefinedBy instead of definedBy. DatasetName is set
                // whenever a window is added.
                if(CreatorRuleCommon.DatasetDefinedBy == "url")
                {
                    CreatorRuleCommon.DatasetId = dataSetTypes.FirstOrDefault(x => x.Name == WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME)
                        ?.DataSetTypeId;
                }

                if(CreatorRuleCommon.DatasetId == null || CreatorRuleCommon.DatasetId == 0)
                {
                    return new();
                }
                else
                {
                    CreatorRuleCommon.GroundMeasurement = new List<Measurable>();
                    foreach(var window in windowMeasurables)
                    {
                        window.DatasetId = CreatorRuleCommon.DatasetId;
                        if(CreatorRuleCommon.GroundMeasurement is {} && 
                           CreatorRuleCommon.GroundMeasurement.All(
                               groundMeasurament => groundMeasurament.MeasurementTitle != window.MeasurementTitle
                           )
                        )
                        {
                            CreatorRuleCommon.GroundMeasurement.Add(window);
                            CreatorRuleCommon.DatasetName = WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME;
                        }
                    }
                }

                if(_siteServicesViewModelFromTargetTeam is not { })
                {
                    return new();
                }

                // The target model takes the dataset id and gets the ground measurements appended,
                // even when it already holds some.
                _siteServicesViewModelFromTargetTeam.DatasetId = CreatorRuleCommon.DatasetId;
                _siteServicesViewModelFromTargetTeam.GroundMeasurement.AddRange(CreatorRuleCommon.GroundMeasurement);
                #endregion
                break;
        }
        // Other tab values also reach this point. First throws on an empty windowMeasurables.
        // Example: areas 1.5 and 2.5 give 4.0 under the plain key, and the Measurables key holds
        // 1.5.
        return new()
        {
            { WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME, windowMeasurables.Sum(x => x.AreaM2) },
            { WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME + "EmptyForTable", 0 },
            { WebAppConstants.NUMBER_OF_WINDOWS_DATASET_TYPE_NAME + "Measurables", windowMeasurables.First().AreaM2 }
        };
    }

    /// <summary>
    /// Blocks submission when any measurement error other than If_0_is_selected exists or any tab
    /// has validation errors. It also blocks when nothing was changed, meaning no text edit, no
    /// show-text-below toggle and no measurement value above 0, or when no tab is ticked. For
    /// example, one ticked tab, an edited text and no errors allow submit.
    /// </summary>
    private async Task TogglePreventSubmit()
    {
        if(_measurementErrors.Any(e => e.Value != Resource.If_0_is_selected)
           || _validationErrors.Any(e => e.Value is { Count: > 0 })
           || (!_recommendedTextUpdated
               && !_recommendedDetailsShowTextBelowUpdated
               && !(SelectedOptionRadioButton != null
                    && SelectedOptionRadioButton.MeasurementValue > 0))
           || !_tabsWithVisibleChanges.Any(x => x.Value)
          )
        {
            _preventSubmit = true;
        } 
        else
        {
            _preventSubmit = false;
        }
    }

    /// <summary>
    /// The tab key must already exist, since the indexer read throws otherwise, and OnAfterRender
    /// registers the keys. This method does not rerun the submit check.
    /// </summary>
    private void TickPropertyTab(string value)
    {
        _tabsWithVisibleChanges[value] = !_tabsWithVisibleChanges[value];
    }
    /// <summary>
    /// Stores the errors per tab under its readable name, overwriting earlier errors for that tab.
    /// A tab is never removed here, even when its list is empty; only tabs with a non-empty list
    /// block submission.
    /// </summary>
    private async Task SubmitValidationErrors(Dictionary<TabCopyOptionEnum, List<string>> errors)
    {
        foreach(KeyValuePair<TabCopyOptionEnum, List<string>> err in errors)
        {
            _validationErrors[err.Key.PascalToReadable()] = err.Value;
        }
        await TogglePreventSubmit();
    }
}
