/*
 * Drives an incident edit form: it loads the incident's property, the logged-in user and the
 * manager candidates, tracks unsaved changes, and saves through IncidentService.
 * OnParametersSetAsync runs one-time setup and takes a snapshot in _originalIncident, which
 * HasChanges compares against. Assigning Property starts OnPropertyChanged, which may ask the user
 * to confirm, persist the move, or roll back through the _revertingProperty flag. Saving validates
 * the form, asks about archive transitions, creates or updates the incident, updates the Incidents
 * list and navigates back. Status selection goes through CurrentStatusOrArchived, whose setter
 * writes Status and IsArchived on the model.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Checklists;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Models.Properties.Incidents;
using Brirobex.WebBlazor.Components.Models.Tasks;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums.Incidents;
using Portable.Dtos.Extensions;
using Portable.Dtos.Incidents;
using Portable.Dtos.Properties;
using Portable.Dtos.User;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Incidents;

public partial class IncidentForm
{
    #region Injections

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    #endregion

    #region Parameters

    [Parameter]
    public long? CompanyId { get; set; }

    [Parameter]
    public long? NewlyConvertedTaskId { get; set; }

    [Parameter]
    public long? PropertyId { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    #endregion

    /// <summary>
    /// The setter first applies the choice to Incident through the matching *Clicked method and
    /// then stores it. PromptForStatusChange later reads the stored value to decide which archive
    /// dialog to show. A value outside the four cases only updates the backing field.
    /// </summary>
    private StatusOrArchived CurrentStatusOrArchived
    {
        get => _statusOrArchived;
        set
        {
            switch (value)
            {
                case StatusOrArchived.Unreviewed:
                    UnreviewedStatusClicked();
                    break;
                case StatusOrArchived.Reviewing:
                    ReviewingStatusClicked();
                    break;
                case StatusOrArchived.Closed:
                    ClosedStatusClicked();
                    break;
                case StatusOrArchived.Archived:
                    ArchivedStatusClicked();
                    break;
            }

            _statusOrArchived = value;
        }
    }
    /// <summary>
    /// True only when a user is loaded, the incident has a company, and that user is an admin of
    /// that company.
    /// </summary>
    private bool IsAdminForIncidentCompany => _user is not null && Incident.CompanyId is not null && _user.IsAdminForCompany(Incident.CompanyId!.Value);
    /// <summary>
    /// A non-admin can change status unless Archived is currently selected, so a non-admin viewing
    /// an archived incident gets false.
    /// </summary>
    private bool CanChangeStatus => IsAdminForIncidentCompany || CurrentStatusOrArchived != StatusOrArchived.Archived;

    private bool ShowOtherIncidentType =>
        Incident.IncidentTypes.Contains(IncidentType.OtherDescribe);
    private bool ShowOtherInjuryType =>
        Incident.InjuryTypes.Contains(IncidentInjuryType.OtherDescribe);
    private bool ShowOtherIncidentContributingFactor => Incident.ContributingFactors.Contains(IncidentContributingFactor.OtherDescribe);

    /// <summary>
    /// A CompanyId of 0 counts as no company, the same convention used in SaveIncident,
    /// ConvertToTaskClicked and GoBack.
    /// </summary>
    private bool IsCompanyIncident => CompanyId is not null and not 0;
    private bool AffectedPersonRequired => Incident.IncidentTypes.Contains(IncidentType.InjuryIllness);

    /// <summary>
    /// The list that includes Multiple is offered only when Multiple is already selected. A null
    /// Incident falls back to the list without it.
    /// </summary>
    private List<IncidentInjuryType> InjuryTypeOptions =>
        Incident is null || !Incident.InjuryTypes.Contains(IncidentInjuryType.Multiple) ? _injuryTypesWithoutMultiple : _injuryTypesWithMultiple;

    /// <summary>
    /// Both parts present are joined with a space. With only the unassign warning, only the move
    /// text, or neither, the result is the warning, the move text or an empty string.
    /// </summary>
    private string GetMoveIncidentConfirmationSubheading => string.IsNullOrWhiteSpace(ThisWillMoveIncidentSubheading) ?
        ExistingOwnerNotSelectable ? Resource.RemoveAssigneeFromIncidentWarning : string.Empty :
        ExistingOwnerNotSelectable ? $"{ThisWillMoveIncidentSubheading} {Resource.RemoveAssigneeFromIncidentWarning}" : ThisWillMoveIncidentSubheading;

    /// <summary>
    /// Empty when no property is selected, otherwise ThisWillMoveIncidentTo formatted with the
    /// property name.
    /// </summary>
    private string ThisWillMoveIncidentSubheading => Property is null ? string.Empty : string.Format(Resource.ThisWillMoveIncidentTo, Property?.Name);
    /// <summary>
    /// True when the assigned manager's UserId is not among _selectableOwners. An empty candidate
    /// list makes any assigned manager not selectable.
    /// </summary>
    private bool ExistingOwnerNotSelectable => Incident.Manager is not null && !_selectableOwners.Select(m => m.UserId).Contains(Incident.Manager.UserId);

    /// <summary>
    /// Each assignment outside a rollback starts OnPropertyChanged without awaiting it and passes
    /// the previous value. While _revertingProperty is set, one assignment is treated as the
    /// rollback: the handler is skipped and the flag is cleared.
    /// </summary>
    private PropertyTextDto? Property
    {
        get => _property;
        set
        {
            var oldProperty = _property;
            _property = value;
            if (!_revertingProperty)
                OnPropertyChanged(oldProperty).FireForgetSafely();
            else
                _revertingProperty = false;
        }
    }

    /// <summary>
    /// A new incident (Id null) always counts as changed. An existing one is compared with the
    /// snapshot by EqualsForEdit, and reports no changes until that snapshot exists.
    /// </summary>
    private bool HasChanges => Incident is not null && ((_originalIncident is not null && !Incident.EqualsForEdit(_originalIncident)) || Incident.Id is null);
    /// <summary>
    /// An Id of 0 is treated the same as no property.
    /// </summary>
    private bool HasPropertySet => _property is not null && _property.Id != 0;

    /// <summary>
    /// If this leaves _user null, the ??= in OnParametersSetAsync loads it again.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        _user = await UserService.GetLoggedInUserAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();

        // The lock is held until the method returns, so overlapping parameter updates run one
        // after another.
        using var lockAsync = await _initLock.LockAsync();

        // The route's PropertyId only fills an empty Incident.PropertyId; a value already on the
        // incident wins.
        if (PropertyId is not null)
            Incident.PropertyId ??= PropertyId;

        // The boundary and property text load once, and a non-null _propertyLocationDto marks that
        // as done. Assigning Property here goes through the setter, so OnPropertyChanged also
        // starts.
        if (Incident.PropertyId is not null && _propertyLocationDto is null)
        {
            _propertyLocationDto = await PropertyService.GetBoundary(Incident.PropertyId.Value);
            this.Property = await PropertyService.GetPropertyTextById(Incident.PropertyId.Value);
        }

        _user ??= await UserService.GetLoggedInUserAsync();
        // Nothing more happens while the parent is still loading. _incidentSet makes the rest run
        // only once, and OnPropertyChanged sets it too.
        if (Loading || _incidentSet)
            return;

        _selectableOwners = await LoadManagerCandidates(Incident.PropertyId);
        _incidentSet = true;

        // For a saved incident whose manager is no longer a candidate, the manager is cleared
        // locally and on the server, and the user sees an error.
        if (Incident.Id is not null && ExistingOwnerNotSelectable)
        {
            Incident.Manager = null;
            await IncidentService.SetManager(Incident.Id!.Value, null);
            Snackbar.Add(Resource.IncidentManagerUnassignedError, Severity.Error);
        }

        // The snapshot is taken after the manager cleanup, so the cleared manager is part of the
        // baseline. _oldLocation is the restore point for CancelSetLocation.
        _oldLocation = Incident.Location;
        _originalIncident = Incident.Copy();
        // Assigning through the property runs the matching *Clicked method, which rewrites Status
        // and IsArchived from the derived choice.
        CurrentStatusOrArchived = StatusOrArchivedFromIncident(Incident);
        if (Incident.Id != null)
        {
            // A recorded DaysLost implies a lost-time injury: DaysLost 3 with the flag false sets
            // the flag to true.
            Incident.IsThisALostTimeInjury = Incident.IsThisALostTimeInjury || Incident.DaysLost != null;
            // The history provider needs an Id, so it is created only for saved incidents.
            IncidentHistoryDataProvider dataProvider = new IncidentHistoryDataProvider();
            await dataProvider.Init(IncidentService, Incident.Id.Value);
            _dataProvider = dataProvider;
        }
    }

    /// <summary>
    /// New and existing incidents use different candidate endpoints. The field gets the unsorted
    /// list, while the return value is sorted by FullName. Callers that assign the result back to
    /// _selectableOwners end up with it sorted.
    /// </summary>
    private async Task<List<IncidentManagerDto>> LoadManagerCandidates(long? propertyId)
    {
        _selectableOwners = Incident.Id == null
            ? await IncidentService.GetManagerCandidatesForNewIncident(propertyId)
            : await IncidentService.GetManagerCandidatesForExistingIncident((long)Incident.Id!, propertyId);
        return _selectableOwners.OrderBy(u => u.FullName).ToList();
    }

    private async Task OnPropertyChanged(PropertyTextDto? oldProperty)
    {
        // The copy is taken before any dialog so the location fields can be put back at the end.
        var current = Incident.Copy();
        if (HasChanges)
        {
            // True only when both the old and the new value are real properties (non-null,
            // non-zero Id). It decides whether Cancel rolls back and whether the reversible-move
            // note is appended.
            var bidirectional = oldProperty is not null && oldProperty.Id != 0 && Property is not null && Property.Id != 0;
            // A dedicated confirmation text is used only for a non-internal user who manages both
            // properties, on an incident that has a manager. Otherwise the dialog gets an empty
            // message.
            var isManagerOfBothProperties = _user is not null && Property is not null && oldProperty is not null && Incident.Manager is not null &&
                          oldProperty.PropertyManagerUserIds.Contains(_user.Id) &&
                          Property.PropertyManagerUserIds.Contains(_user.Id) &&
                          !_user!.InternalBriroBexAdmin;
            var moveMessage = isManagerOfBothProperties
                ? string.Format(Resource.PropertyManagerMoveNewIncidentOwnerConfirm, Property!.Name,
                    bidirectional ? Environment.NewLine + Environment.NewLine + Resource.ThisMoveCanBeReversed : null)
                : string.Empty;
            var result = await _confirmMoveIncidentDialogRef.Show(moveMessage);
            if (result == ConfirmationDialog.DialogResult.Yes)
            {
                // The move is persisted right away only when the incident came from a real
                // property. With no old property, Yes becomes Cancel and, because bidirectional is
                // then false, the new selection is kept and only applied locally below.
                if (oldProperty?.Id > 0)
                {
                    Incident.PropertyId = Property?.Id == 0 ? null : Property?.Id;
                    // If the update returns null, the code falls through and handles the case as
                    // No.
                    var moveResult = await IncidentService.UpdateIncident(Incident.Id!.Value, await Incident.ToUpdateDto());
                    if (moveResult is not null)
                    {
                        // Candidates are reloaded for the new property, and a manager who is not
                        // among them is unassigned on the server.
                        var newOwners = await LoadManagerCandidates(Property!.Id);
                        if (Incident.Manager is not null && !newOwners.Select(m => m.UserId).Contains(Incident.Manager.UserId))
                        {
                            Incident.Manager = null;
                            await IncidentService.SetManager(Incident.Id!.Value, null);
                            Snackbar.Add(Resource.IncidentManagerUnassignedError, Severity.Error);
                        }

                        // When the form sits under a property route, the browser moves to the new
                        // property's incident list. The return skips the location restore and the
                        // final reload.
                        if (!Loading && PropertyId is not null)
                            NavigateToNewProperty();

                        return;
                    }

                    // A failed update is handled the same way as the user answering No.
                    result = ConfirmationDialog.DialogResult.No;
                }
                else
                {
                    result = ConfirmationDialog.DialogResult.Cancel;
                }
            }

            // This flag must be set before Property is reassigned below, so the setter swallows
            // the rollback. When no reassignment follows, the flag is cleared after the checks
            // below.
            _revertingProperty = true;
            await InvokeAsync(StateHasChanged);
            // Cancel rolls back only for moves between two real properties.
            if (result == ConfirmationDialog.DialogResult.Cancel && bidirectional)
                this.Property = oldProperty ?? new PropertyTextDto();
            else if (result == ConfirmationDialog.DialogResult.No)
            {
                // No rolls the property back only in the manager-of-both case. Candidates are then
                // reloaded without a property filter, and a manager outside them is cleared; the
                // server call happens only for saved incidents.
                if (isManagerOfBothProperties)
                {
                    this.Property = oldProperty ?? new PropertyTextDto();
                }
                var owners = await LoadManagerCandidates(null);
                if (Incident.Manager is not null && !owners.Select(m => m.UserId).Contains(Incident.Manager.UserId))
                {
                    Incident.Manager = null;
                    if (Incident.Id is not null)
                        await IncidentService.SetManager(Incident.Id!.Value, null);
                    Snackbar.Add(Resource.IncidentManagerUnassignedError, Severity.Error);
                }
            }
            // Clears the flag when no assignment consumed it; when one did, the setter has already
            // cleared it.
            _revertingProperty = false;
        }

        // After a rollback, Property holds the old value again, so the boundary and PropertyId
        // follow whichever property ended up selected.
        _propertyLocationDto = Property is null ? null : await PropertyService.GetBoundary(Property!.Id);
        // The location from the copy is restored on every path that reaches this point, and the
        // company area is cleared on each property change.
        Incident.Location = current.Location;
        Incident.LocationLatitude = current.LocationLatitude;
        Incident.LocationLongitude = current.LocationLongitude;
        _oldLocation = current.Location;
        Incident.PropertyId = Property?.Id == 0 ? null : Property?.Id;
        Incident.CompanyAreaId = null;
        // Setting _incidentSet here stops OnParametersSetAsync from repeating its one-time setup.
        _selectableOwners = await LoadManagerCandidates(Incident.PropertyId);
        _incidentSet = true;
        await InvokeAsync(StateHasChanged);
    }

    private void NavigateToNewProperty()
    {
        if (_property is null)
            return;

        // replace: true replaces the current history entry rather than adding one.
        NavigationManager.NavigateTo(PageUrls.Properties.Incidents(_property.Id), replace: true);
    }

    private void SetLocationClicked()
    {
        _showFullMapEditor = true;
    }

    private async Task LocationSaved()
    {
        // The accepted location becomes the new restore point for CancelSetLocation.
        _oldLocation = Incident.Location;
        _showFullMapEditor = false;
        await _previewMap.MapLoaded();
    }

    private async Task CancelSetLocation()
    {
        // Restores the location saved by the last LocationSaved, initial load or property change,
        // discarding the edits made in the full editor.
        Incident.Location = _oldLocation;
        _showFullMapEditor = false;
        await Task.Delay(100);
        await _previewMap.MapLoaded();
    }

    private async Task OnCancelClicked()
    {
        // Without changes the form leaves at once; with changes it leaves only after a Yes.
        if (HasChanges && await _confirmDiscardChangesDialogRef.Show() != ConfirmationDialog.DialogResult.Yes)
            return;

        GoBack();
    }

    private Task<List<string>> SuggestIncidentAreas(string searchText)
    {
        // The match is a case-insensitive substring test, so an empty search returns every common
        // location.
        var searchUpper = searchText.ToUpperInvariant();
        return Task.FromResult(IncidentConstants.CommonLocations.Where(c => c.ToUpperInvariant().Contains(searchUpper)).ToList());
    }

    private async Task ConvertToTaskClicked(CheckboxModel checkboxModel)
    {
        if (checkboxModel.Id is null)
            return;

        // Unsaved edits must be saved first. Declining, or a failed validation or save, aborts the
        // conversion.
        if (HasChanges)
        {
            var confirmResult = await _confirmUnsavedDialogRef.Show(string.Format(Resource.ConvertToTaskConfirmUnsavedDialogSubHeading), string.Format(Resource.SaveAndConvert), ButtonType.Primary);

            if (confirmResult != ConfirmationDialog.DialogResult.Yes)
                return;

            var saveResult = await Save(Incident);
            if (!saveResult)
                return;
        }

        if (Incident.Id != null)
        {
            // CompanyId 0 is passed on as null. Navigation happens only once the incident has an
            // Id.
            var companyId = CompanyId == 0 ? null : CompanyId;

            var target = PageUrls.Tasks.ConvertIncidentManagementActionToTask(Incident.Id!.Value, checkboxModel.Id!.Value, companyId);
            NavigationManager.NavigateTo(target, false);
        }
    }

    private async Task OnSaveClicked()
    {
        await Save(Incident);
    }

    private async Task<bool> Save(IncidentModel incidentModel)
    {
        // Returns false without saving when validation fails. SaveIncident also returns false when
        // the user declines the archive dialog or the server returns null.
        if (!await _formRef.Validate())
            return false;

        return await SaveIncident(incidentModel);
    }

    private async Task<bool> SaveIncident(IncidentModel incidentModel)
    {
        // true means the user declined the archive change, so nothing is sent.
        if (await PromptForStatusChange(incidentModel))
            return false;

        try
        {
            _internalLoading = true;
            // Yielding lets the loading state render before the server calls start.
            await Task.Yield();
            await InvokeAsync(StateHasChanged);

            //Set the CompanyId
            incidentModel.CompanyId = CompanyId == 0 ? _user!.ActiveCompanyId : CompanyId;

            IncidentDto? incidentDto;
            if (incidentModel.Id != null)
            {
                var updateIncidentDto = await incidentModel.ToUpdateDto();
                incidentDto = await IncidentService.UpdateIncident(incidentModel.Id.Value, updateIncidentDto);
            }
            else
            {
                var createIncidentDto = await incidentModel.ToCreateDto();
                incidentDto = await IncidentService.CreateIncident(createIncidentDto);
            }

            // A null DTO counts as a failure: the form stays open with no message.
            if (incidentDto == null)
            {
                _internalLoading = false;
                return false;
            }

            if (incidentModel.Id != null)
            {
                // For an update, the old row is removed before the refreshed one is added.
                var indexOf = Incidents.Find(i => i.Id == incidentModel.Id);
                Incidents.Remove(indexOf!);
            }

            //Adding the new item
            if (incidentModel.PropertyId != null || _user!.IsCompanyAdmin)
            {
                if (incidentModel.IsArchived == (_originalIncident?.IsArchived ?? false))
                {
                    var incidentListDto = incidentDto.ToListDto();

                    //Update manager name manually as it's hard to configure mapper with it internal
                    if (Incident.Manager != null)
                    {
                        // The manager is copied from the form model into the list row.
                        incidentListDto.Manager = new BasicUserProfileDto
                        {
                            UserId = Incident.Manager.UserId,
                            FirstName = Incident.Manager.FirstName,
                            LastName = Incident.Manager.LastName,
                            ProfileImage = Incident.Manager.ProfileImage
                        };
                    }

                    Incidents.Add(incidentListDto);
                }
            }

            _internalLoading = false;

            Snackbar.Add(Resource.Saved, Severity.Success);
            GoBack();
        }
        catch (TaskCanceledException)
        {
            Snackbar.Add(string.Format(Resource.HavingTroubleSavingTryRemovingFilesFormat, Resource.Incident.ToLower()), Severity.Error);
            throw;
        }
        catch (Exception)
        {
            Snackbar.Add(Resource.UnknownErrorOccurred, Severity.Error);
            throw;
        }
        finally
        {
            _internalLoading = false;
        }
        return true;
    }

    /// <summary>
    /// A company context takes priority over a property. The archive or active page is chosen from
    /// the archived state before the save. With neither context, ArgumentOutOfRangeException is
    /// thrown.
    /// </summary>
    private void GoBack()
    {
        var isCompany = CompanyId is not null and not 0;
        var isProperty = PropertyId is not null and not 0;
        var target = isCompany
            ? _originalIncident?.IsArchived == true
                ? PageUrls.Companies.IncidentsArchive(CompanyId!.Value)
                : PageUrls.Companies.Incidents(CompanyId!.Value)
            : isProperty
                ? _originalIncident?.IsArchived == true
                    ? PageUrls.Properties.IncidentsArchive(PropertyId!.Value)
                    : PageUrls.Properties.Incidents(PropertyId!.Value)
                : throw new ArgumentOutOfRangeException();

        NavigationManager.NavigateTo(target, false);
    }

    /// <summary>
    /// Returns true to abort the save. Any dialog result other than Yes or No, and any case not
    /// listed, returns false, so the save goes on with the model as it is.
    /// </summary>
    private async Task<bool> PromptForStatusChange(IncidentModel incidentModel)
    {
        switch (_statusOrArchived)
        {
            // Archiving a new or not-yet-archived incident: Yes sets Status to NotStarted and
            // IsArchived to true.
            case StatusOrArchived.Archived when _originalIncident is null || !_originalIncident.IsArchived:
            {
                var result = await _archivingIncidentDialogRef.Show();
                switch (result)
                {
                    case ConfirmationDialog.DialogResult.Yes:
                        incidentModel.Status = IncidentStatus.NotStarted;
                        incidentModel.IsArchived = true;

                        return false; //Do not return, the continue

                    case ConfirmationDialog.DialogResult.No:
                        return true;
                }

                break;
            }
            // Leaving the archive: Yes maps the selection to a status, so Unreviewed becomes
            // Unreviewed, Reviewing becomes InProcess and Closed becomes Closed.
            case not StatusOrArchived.Archived when _originalIncident is not null && _originalIncident.IsArchived:
            {
                var result = await _unarchivingIncidentDialogRef.Show(null);

                switch (result)
                {
                    case ConfirmationDialog.DialogResult.Yes:
                    {
                        switch (_statusOrArchived)
                        {
                            case StatusOrArchived.Unreviewed:
                                incidentModel.Status = IncidentStatus.Unreviewed;
                                break;

                            case StatusOrArchived.Reviewing:
                                incidentModel.Status = IncidentStatus.InProcess;
                                break;

                            case StatusOrArchived.Closed:
                                incidentModel.Status = IncidentStatus.Closed;
                                break;
                        }

                        return false; //Do not return, the continue
                    }

                    case ConfirmationDialog.DialogResult.No:
                        return true;
                }

                break;
            }
        }
        return false;
    }

    private void UnreviewedStatusClicked()
    {
        Incident.IsArchived = false;
        Incident.Status = IncidentStatus.Unreviewed;
    }

    private async Task LinkRiskButtonClicked()
    {
        await _incidentRiskLinkDialog.Show();
    }

    private void IncidentRiskLinkDialogCallback(IReadOnlyList<IncidentRiskModel> checkedRisks)
    {
        // Risks missing from the dialog's result are removed. Newly checked ones are each inserted
        // at index 0, so new [A, B] makes the list start with B, A.
        var currentCheckedRisks = checkedRisks.Select(r => r.RiskId).ToHashSet();
        var oldCheckedRisks = Incident.IncidentRisks.Select(r => r.RiskId).ToHashSet();
        var newCheckedRisks = checkedRisks.Where(r => !oldCheckedRisks.Contains(r.RiskId)).ToList();

        foreach (var risk in Incident.IncidentRisks.Where(r => !currentCheckedRisks.Contains(r.RiskId)).ToList())
            MarkIncidentRiskForUnlink(risk);

        foreach (var risk in newCheckedRisks)
            Incident.IncidentRisks.Insert(0, risk);
    }

    private void MarkIncidentRiskForUnlink(IncidentRiskModel risk)
    {
        Incident.IncidentRisks.Remove(risk);
        StateHasChanged();
    }

    private void ReviewingStatusClicked()
    {
        Incident.IsArchived = false;
        Incident.Status = IncidentStatus.InProcess;
    }

    private void ClosedStatusClicked()
    {
        Incident.IsArchived = false;
        Incident.Status = IncidentStatus.Closed;
    }

    private void ArchivedStatusClicked()
    {
        Incident.IsArchived = true;
    }

    /// <summary>
    /// Reverses the *Clicked methods: archived wins over status, and statuses outside the three
    /// mapped ones become Unreviewed.
    /// </summary>
    private static StatusOrArchived StatusOrArchivedFromIncident(IncidentModel incidentModel)
    {
        return incidentModel.IsArchived
            ? StatusOrArchived.Archived
            : incidentModel.Status switch
            {
                IncidentStatus.Unreviewed => StatusOrArchived.Unreviewed,
                IncidentStatus.InProcess => StatusOrArchived.Reviewing,
                IncidentStatus.Closed => StatusOrArchived.Closed,
                _ => StatusOrArchived.Unreviewed
            };
    }

    /// <summary>
    /// Returns true to disable an option. InjuryIllness and Violence exclude each other, so
    /// selecting one disables the other.
    /// </summary>
    private bool DisabledIncidentTypeFunc(IncidentType incidentType)
    {
        if (Incident.IncidentTypes.Contains(IncidentType.InjuryIllness))
            return incidentType == IncidentType.Violence;

        return Incident.IncidentTypes.Contains(IncidentType.Violence) && incidentType == IncidentType.InjuryIllness;
    }

    /// <summary>
    /// NoInjury excludes every other type. With it selected, all others are disabled; with any
    /// other type selected, NoInjury is disabled; with nothing selected, all are enabled.
    /// </summary>
    private bool DisabledInjuryTypeFunc(IncidentInjuryType injuryType)
    {
        if (Incident.InjuryTypes.Count <= 0)
            return false;

        if (Incident.InjuryTypes.Contains(IncidentInjuryType.NoInjury))
            return injuryType != IncidentInjuryType.NoInjury;

        return injuryType == IncidentInjuryType.NoInjury;
    }

    /// <summary>
    /// Same rule as DisabledInjuryTypeFunc, with MultipleLocations as the exclusive option.
    /// </summary>
    private bool DisabledLocationOnBodyFunc(IncidentBodyLocationOfInjury locationOnBody)
    {
        if (Incident.LocationsOnBody.Count <= 0)
            return false;

        if (Incident.LocationsOnBody.Contains(IncidentBodyLocationOfInjury.MultipleLocations))
            return locationOnBody != IncidentBodyLocationOfInjury.MultipleLocations;

        return locationOnBody == IncidentBodyLocationOfInjury.MultipleLocations;
    }

    private void Back()
    {
        _formRef.Back();
    }

    private void Next()
    {
        _formRef.Next();
    }

    private void IsThisALostTimeInjuryChanged(bool isThisALostTimeInjury)
    {
        Incident.IsThisALostTimeInjury = isThisALostTimeInjury;
        // Unchecking clears DaysLost, since a remaining DaysLost would set the flag again on the
        // next load.
        if (!isThisALostTimeInjury)
            Incident.DaysLost = null;
    }

    private void OpenTaskEditorDialog()
    {
        _isTaskEditorDialogVisible = true;
        // Also opens the linked-tasks section on mobile so the new task is visible there.
        _linkedTasksContentIsOpenMobile = true;
        InvokeAsync(StateHasChanged);
    }

    private void OnTaskEditorDialogVisibilityChanged(bool newVisibility)
    {
        _isTaskEditorDialogVisible = newVisibility;
    }

    private void OnTaskCreated(TaskModel createdTask)
    {
        // The created task goes to the top of the list, marked new and editable.
        Incident.LinkedTasks.Insert(0, new LinkedTaskModel
        {
            TaskId = createdTask.Id,
            Name = createdTask.Title,
            TaskStatus = createdTask.Status,
            HasEditPermission = true,
            IsNew = true
        });
        InvokeAsync(StateHasChanged);
    }

    private async Task OpenLinkTasksDialog()
    {
        _linkedTasksContentIsOpenMobile = true;
        // The render is queued without awaiting it before the dialog opens.
        InvokeAsync(StateHasChanged);
        await _linkTasksDialog.Show();
    }

    private void LinkTasksDialogCallback(IReadOnlyList<LinkedTaskModel> linkedTasks)
    {
        // Uses the same diff as IncidentRiskLinkDialogCallback: unchecked tasks are removed and
        // new ones are inserted at index 0 in reverse order.
        var currentLinkedTasks = linkedTasks.Select(r => r.TaskId).ToHashSet();
        var oldLinkedTasks = Incident.LinkedTasks.Select(r => r.TaskId).ToHashSet();
        var newLinkedTasks = linkedTasks.Where(r => !oldLinkedTasks.Contains(r.TaskId)).ToList();

        foreach (var task in Incident.LinkedTasks.Where(r => !currentLinkedTasks.Contains(r.TaskId)).ToList())
            MarkIncidentTaskForUnlink(task);

        foreach (var task in newLinkedTasks)
            Incident.LinkedTasks.Insert(0, task);
    }

    private void MarkIncidentTaskForUnlink(LinkedTaskModel task)
    {
        Incident.LinkedTasks.Remove(task);
        StateHasChanged();
    }

    private void NavigateToRisk(long? riskId)
    {
        // Expects a property to be selected, since _property is dereferenced with no check.
        NavigationManager.NavigateTo(PageUrls.Properties.Risks(_property!.Id, riskId), false);
    }

    private async Task UnlinkTask(LinkedTaskModel linkedTask)
    {
        // The task is removed from the model only after the user confirms with Yes.
        if (await _linkedTaskConfirmationDialogRef.Show() != ConfirmationDialog.DialogResult.Yes)
            return;

        Incident.LinkedTasks.Remove(linkedTask);
    }
}
