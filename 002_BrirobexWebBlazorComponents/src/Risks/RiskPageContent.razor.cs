/*
 * Code-behind for a page that lists one property's risks and risk reports beside a map, and
 * supports filtering, selecting, editing, saving, printing and downloading them. Initialization
 * loads both kinds into `_allRisks`, and `UpdateFilter` rebuilds `_filteredRisks` from that list
 * whenever the search term or a type toggle changes. Actions that need the map to redraw first,
 * such as starting an edit or printing, queue a callback in `_toRunOnNextMapIdle`, and `OnMapIdle`
 * runs it. Editing keeps a snapshot of the risk so changes can be detected and reverted.
 * `SaveRisk` then routes to update or create and merges the server's result through
 * `StopEditingAndKeepChanges`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BriroBex.Portable.Common.DataEnums;
using BriroBex.Portable.Common.DataEnums.Risks;
using Brirobex.WebBlazor.Components.Banners;
using Brirobex.WebBlazor.Components.Brand;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Maps;
using Brirobex.WebBlazor.Components.Models.Properties.Risks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Property;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos;
using Portable.Dtos.Properties;
using Portable.Dtos.Risk;

namespace Brirobex.WebBlazor.Components.Risks;

public partial class RiskPageContent
{
    /// <summary>
    /// Holds reports and risks together; new and accepted risks are inserted at index 0 so they
    /// appear first.
    /// </summary>
    private List<BaseRiskModel> _allRisks = new();
    /// <summary>
    /// Replaced wholesale by `UpdateFilter` and never edited in place, so changes to the underlying
    /// list must be made to `_allRisks` and followed by `UpdateFilter`.
    /// </summary>
    private List<BaseRiskModel> _filteredRisks = new();

    private bool _pageLoading = true;

    private BaseRiskModel? _selectedRisk;

    /// <summary>
    /// The same instance as the list entry being edited, so edits show in the list while the form
    /// is open.
    /// </summary>
    private RiskModel? _editingRisk;
    /// <summary>
    /// Snapshot taken when editing starts; it is used both to detect changes and to restore the
    /// values on discard.
    /// </summary>
    private RiskModel? _originalEditingRisk;

    private PaginatedRiskReportsDto? _riskReportDtos;
    private PaginatedRisksDto? _riskDtos;
    private PropertyLocationDto? _propertyLocationDto;
    private PropertySummaryDto? _propertyInfo;
    private long? _companyId;

    private RiskMap? _riskMapRef;
    private ConfirmationDialog? _confirmDiscardChangesDialogRef;
    private EditRiskForm? _riskFormRef;
    private bool _saving;
    private bool _printingMap;

    private bool _isEditing;
    private bool _loadingEdit;

    private bool _downloadReportDialogVisible;

    [Parameter]
    public long PropertyId { get; set; }

    /// <summary>
    /// If specified, the RiskReport with this ID will be selected on load.
    /// </summary>
    [Parameter]
    public long? RiskReportId { get; set; }


    /// <summary>
    /// If specified, the Risk with this ID will be selected on load.
    /// </summary>
    [Parameter]
    public long? RiskId { get; set; }

    [Parameter]
    public long? NewlyConvertedTaskId { get; set; }

    /// <summary>
    /// Each queued callback runs once, on the first map idle event after it was added.
    /// </summary>
    private readonly List<Func<Task>> _toRunOnNextMapIdle = new();

    private BaseRiskModel? SelectedRisk
    {
        get => _selectedRisk;
        set
        {
            // Compares identity, not values, so assigning an equal copy still counts as a change.
            if (ReferenceEquals(_selectedRisk, value))
            {
                return;
            }

            // While editing, every selection change is ignored; callers that deselect must clear
            // `_isEditing` first or the assignment has no effect.
            if (_isEditing)
            {
                return;
            }

            _selectedRisk = value;
        }
    }

    private string? _searchTerm;

    private string? SearchTerm
    {
        get => _searchTerm;
        set
        {
            // Skipping equal values avoids rebuilding the filtered list on redundant assignments.
            if (_searchTerm == value)
            {
                return;
            }

            _searchTerm = value;
            UpdateFilter();
        }
    }


    private bool _showRisks = true;

    private bool ShowRisks
    {
        get => _showRisks;
        set
        {
            if (value == _showRisks)
            {
                return;
            }

            _showRisks = value;
            UpdateFilter();
        }
    }

    private bool _showRiskReports = true;

    private bool ShowRiskReports
    {
        get => _showRiskReports;
        set
        {
            if (value == _showRiskReports)
            {
                return;
            }

            _showRiskReports = value;
            UpdateFilter();
        }
    }

    /// <summary>
    /// True only while an edit is open and `EqualsForEdit` reports a difference from the snapshot.
    /// </summary>
    private bool RiskEdited => _editingRisk is not null &&
                               _originalEditingRisk is not null &&
                               !_editingRisk.EqualsForEdit(_originalEditingRisk);

    /// <summary>
    /// Counts reports in the whole list, regardless of the current filter.
    /// </summary>
    private int NewReportedRisks => _allRisks.Count(r => r is RiskReportModel);

    [Inject]
    private IErrorService ErrorService { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    [Inject]
    private IUserService UserService { get; set; } = null!;

    [Inject]
    private IPropertyService PropertyService { get; set; } = null!;

    [Inject]
    private IPropertyRiskService PropertyRiskService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Reports are added before risks, so they lead the list. `RiskReportId` takes precedence over
    /// `RiskId`; if no entry matches, `FirstOrDefault` yields null and nothing is selected.
    /// `_pageLoading` is cleared only after every load has finished.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _riskDtos = await PropertyRiskService.GetRisks(PropertyId,
            status: new[]
                { RiskMitigationState.Unmitigated, RiskMitigationState.MitigationPlanned, RiskMitigationState.Mitigated });
        _riskReportDtos = await PropertyRiskService.GetRiskReports(PropertyId);
        _allRisks.AddRange(_riskReportDtos.RiskReports.Select(r => r.ToModel()));
        _allRisks.AddRange(_riskDtos.Risks.Select(r => r.ToModel()));
        UpdateFilter();
        _propertyLocationDto = await PropertyService.GetBoundary(PropertyId);
        _propertyInfo = await PropertyService.GetPropertySummaryById(PropertyId);
        var loggedInUser = await UserService.GetLoggedInUserAsync(false);
        _companyId = loggedInUser?.ActiveCompany?.Id;

        if (RiskReportId is not null)
        {
            SelectedRisk = _allRisks.FirstOrDefault(r => r is RiskReportModel report && report.Id == RiskReportId);
        }
        else if (RiskId is not null)
        {
            SelectedRisk = _allRisks.FirstOrDefault(r => r is RiskModel risk && risk.Id == RiskId);
        }

        _pageLoading = false;
    }

    private async Task OnMapIdle()
    {
        await InvokeAsync(StateHasChanged);

        // `ToList` iterates a snapshot, so callbacks queued while this loop runs wait for the next
        // idle event. Removing each callback before invoking it means one that throws is not
        // retried.
        foreach (var toRun in _toRunOnNextMapIdle.ToList())
        {
            _toRunOnNextMapIdle.Remove(toRun);
            await toRun.Invoke();
        }
    }

    private async Task SetupAndTriggerPrintRiskOnIdle()
    {
        // A print already in progress, a map that is not yet rendered, or an open edit each block
        // printing.
        if (_printingMap || _riskMapRef is null || _isEditing)
        {
            return;
        }

        ClearQueryParam();

        SelectedRisk = null;
        _printingMap = true;
        // The backing fields are set directly, which bypasses the setters' own `UpdateFilter`
        // calls, so the filter is rebuilt once; the print shows risks only.
        _showRisks = true;
        _showRiskReports = false;
        UpdateFilter();

        // The map is resized on both sides of a re-render so that its size matches the layout
        // after the state change.
        await _riskMapRef.Resize();
        await InvokeAsync(StateHasChanged);
        await _riskMapRef.Resize();
        await _riskMapRef.SetMapCenterToProperty();
        // `window.print` runs only once the re-centred map has gone idle; `_printingMap` is
        // cleared after the print call returns.
        _toRunOnNextMapIdle.Add((async () =>
        {
            await JsRuntime.InvokeVoidAsync("window.print");
            _printingMap = false;
            await InvokeAsync(StateHasChanged);
        }));
    }

    private void TrySelectAndStartEditing(RiskModel risk)
    {
        // `_loadingEdit` stays true until the queued callback has attempted to start the edit.
        _loadingEdit = true;
        SelectedRisk = risk;

        _toRunOnNextMapIdle.Add((async () =>
        {
            await TryStartEditing();
            _loadingEdit = false;
            await InvokeAsync(StateHasChanged);
        }));
    }

    private async Task TryStartEditing()
    {
        // Returns early when an edit is already open, or when the selection is null or a report
        // rather than a risk.
        if (_isEditing || SelectedRisk is not RiskModel risk) return;

        _editingRisk = risk;
        _originalEditingRisk = _editingRisk.Copy();
        // The component re-renders with the editing risk before the map is told to start editing,
        // and `_isEditing` is set only after that call completes.
        await InvokeAsync(StateHasChanged);
        await _riskMapRef!.StartEditing();
        _isEditing = true;
    }

    private void OnBackClicked()
    {
        SelectedRisk = null;
        ClearQueryParam();
    }

    private async Task TryStopEditing()
    {
        // Any answer other than Yes to the discard prompt leaves the edit open.
        if (!_isEditing) return;

        if (RiskEdited)
        {
            var result = await _confirmDiscardChangesDialogRef!.Show();
            if (result != ConfirmationDialog.DialogResult.Yes) return;
        }

        await StopEditingAndResetChanges();

        // An unsaved new risk is not in `_allRisks`, so it is deselected once its edit is
        // discarded.
        if (_editingRisk!.IsNewRisk)
        {
            SelectedRisk = null;
        }
    }

    private async Task StopEditingAndResetChanges()
    {
        // Copies the snapshot's values back into the shared instance, so the list entry reverts
        // too.
        _editingRisk?.CopyFrom(_originalEditingRisk!);
        await _riskMapRef!.StopEditing();
        _isEditing = false;
    }

    private async Task StopEditingAndKeepChanges(RiskModel updatedRisk, bool isNew)
    {
        // The state checked is the edited value, so a risk the user marked as removed is dropped
        // from the list and the map rather than updated.
        if (_editingRisk!.MitigationState != RiskMitigationState.Removed)
        {
            _editingRisk.CopyFrom(updatedRisk);
            if (isNew)
            {
                _allRisks.Insert(0, _editingRisk);
            }
        }
        else
        {
            _allRisks.Remove(_editingRisk);
            await _riskMapRef!.RiskRemoved(_editingRisk);
        }

        await _riskMapRef!.StopEditing();
        _isEditing = false;
        UpdateFilter();

        // Deselection happens after `_isEditing` is cleared, because the setter ignores changes
        // during an edit.
        if (_editingRisk.MitigationState == RiskMitigationState.Removed)
        {
            SelectedRisk = null;
        }
    }

    private async Task SaveRisk()
    {
        _saving = true;
        // Yielding lets the saving state render before the request starts.
        await Task.Yield();

        try
        {
            // An existing `Id` means the risk is updated; without one it is created.
            if (_editingRisk!.Id.HasValue)
            {
                await UpdateRisk();
                return;
            }

            await CreateRisk();
        }
        catch (TaskCanceledException)
        {
            Snackbar.Add(
                string.Format(Resource.HavingTroubleSavingTryRemovingFilesFormat, Resource.Risk.ToLower()),
                Severity.Error);
            // Both handlers show a message and then rethrow, so callers still see the failure;
            // `finally` always clears `_saving`.
            throw;
        }
        catch (Exception)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            throw;
        }
        finally
        {
            _saving = false;
        }
    }

    private async Task UpdateRisk()
    {
        if (!_editingRisk!.Id.HasValue) return;

        var response = await PropertyRiskService.UpdateRisk(
            _editingRisk.Id.Value,
            await _editingRisk.ToUpdateDto());

        if (response.ErrorCodes.Any())
        {
            // On server errors the edit stays open, so the user can correct the values and save
            // again.
            ErrorService.HandleAnyErrors(response);
        }
        else
        {
            await StopEditingAndKeepChanges(response.Content.ToModel(), false);
            Snackbar.Add(Resource.Saved, Severity.Success);
        }
    }

    private async Task CreateRisk()
    {
        var createDto = await _editingRisk!.ToCreateDto();

        // The company's connection type selects the internal or the public create endpoint. A
        // Monitors connection throws, and `SaveRisk`'s general handler reports it as an unknown
        // error.
        var response = _propertyInfo!.CompanyConnectionType switch
        {
            CompanyFarmConnectionType.None =>
                await PropertyRiskService.CreateInternalRisk(PropertyId, _propertyInfo.CompanyId, createDto),
            CompanyFarmConnectionType.Monitors => throw new InvalidOperationException(
                $"Company {_propertyInfo.CompanyId} can not create risks on property {_propertyInfo.Id}, because it only has a Monitors type connection"),
            CompanyFarmConnectionType.Occupiers or CompanyFarmConnectionType.Owner =>
                await PropertyRiskService.CreatePublicRisk(PropertyId, createDto),
            _ => throw new ArgumentOutOfRangeException()
        };

        if (response.ErrorCodes.Any())
        {
            ErrorService.HandleAnyErrors(response);
        }
        else
        {
            await StopEditingAndKeepChanges(response.Content.ToModel(), true);
            Snackbar.Add(Resource.Saved, Severity.Success);
        }
    }

    private async Task StartNewRisk()
    {
        ClearQueryParam();
        _loadingEdit = true;
        // If the user declines to discard, `_isEditing` stays true. The new-risk assignment is
        // then ignored, the queued `TryStartEditing` returns early, and the callback only clears
        // `_loadingEdit`.
        await TryStopEditing();
        SelectedRisk = new RiskModel();
        _toRunOnNextMapIdle.Add((async () =>
        {
            await TryStartEditing();
            _loadingEdit = false;
            await InvokeAsync(StateHasChanged);
        }));
    }

    private void RiskReportAccepted((RiskReportModel RiskReport, RiskModel Risk) result)
    {
        _loadingEdit = true;
        SelectedRisk = result.Risk;
        // The accepted report is replaced by its resulting risk at the top of the list, and
        // editing of that risk begins after the next map idle.
        _allRisks.Remove(result.RiskReport);
        _allRisks.Insert(0, result.Risk);
        UpdateFilter();

        _toRunOnNextMapIdle.Add((async () =>
        {
            await TryStartEditing();
            _loadingEdit = false;
            await InvokeAsync(StateHasChanged);
        }));
    }

    private async Task RiskReportDismissed(RiskReportModel? riskReport)
    {
        _allRisks.Remove(riskReport!);
        await _riskMapRef!.RiskRemoved(riskReport!);
        UpdateFilter();
        SelectedRisk = null;
    }

    private void ClearQueryParam()
    {
        // Dropping the query string means `RiskId` and `RiskReportId` no longer point at an
        // earlier selection.
        var targetUrl = NavigationManager.ClearQueryParams();
        NavigationManager.NavigateTo(targetUrl);
    }

    private void UpdateFilter()
    {
        // The type toggles are combined with a case-insensitive substring match on the title, and
        // a blank term matches every title. For example, the term "fen" upper-cases to "FEN",
        // which is found in "BROKEN FENCE".
        _filteredRisks = _allRisks.Where(r =>
                (r is RiskModel && ShowRisks || r is RiskReportModel && ShowRiskReports)
                && (string.IsNullOrWhiteSpace(SearchTerm)
                    || r.Title.ToUpperInvariant().Contains(SearchTerm.ToUpperInvariant()))
            )
            .ToList();

        // The render request is not awaited, so the filter can be updated from synchronous
        // setters.
        InvokeAsync(StateHasChanged);
    }

    private void DownloadReport()
    {
        ClearQueryParam();
        // Setting this flag shows the download dialog on the next render.
        _downloadReportDialogVisible = true;
    }
}
