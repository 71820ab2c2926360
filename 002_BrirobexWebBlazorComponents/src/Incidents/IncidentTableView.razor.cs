/*
 * Code-behind for a Blazor incident list that filters incidents by search text, reported-date
 * range, incident types, property names and statuses, and counts incidents per status.
 * OnInitializedAsync fills zeroed status counts and reads which companies the logged-in user
 * administers. OnParametersSetAsync resolves the heading name and breadcrumbs, and rebuilds the
 * filtered list only when the Incidents list reference changes. FilterIncidents is shared by
 * parameter updates, filter changes, archive and unarchive. Besides returning the list, it
 * rewrites _incidentsCountByStatus and _noFilterResults. Archive, unarchive and manager changes
 * modify the parent-supplied Incidents list in place.
 */
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Extensions.DtoConversions;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Models.Incidents;
using Brirobex.WebBlazor.Components.Profile;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Tables;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Enums.Incidents;
using BriroBex.Portable.Common.EnumExtensions;
using BriroBex.Portable.Common.Extensions;
using Portable.Dtos.Extensions;
using Portable.Dtos.Incidents;
using Portable.Dtos.User;
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Incidents;

public partial class IncidentTableView
{
    [Parameter] public List<IncidentListDto> Incidents { get; set; }
    /// <summary>
    /// The component reassigns this itself from FilterIncidents, so a value passed in is replaced
    /// whenever refiltering runs.
    /// </summary>
    [Parameter] public List<IncidentListDto> FilteredIncidents { get; set; }
    /// <summary>
    /// When null, the company-name lookup is skipped and IsAdminForOwningCompany stays false.
    /// </summary>
    [Parameter] public long? CurrentCompanyId { get; set; }

    [Parameter] public bool Loading { get; set; }

    [Parameter] public EventCallback OnAddIncidentClicked { get; set; }

    [Parameter] public EventCallback<long> OnEditIncidentClicked { get; set; }
    [Parameter] public EventCallback OnViewArchiveClicked { get; set; }
    [Parameter] public string ListUrl { get; set; }
    [Parameter] public bool ShowProperty { get; set; }
    [Parameter] public long PropertyId { get; set; }
    /// <summary>
    /// Company selects the company name and company wording; every other value falls back to the
    /// property name and property wording.
    /// </summary>
    [Parameter] public ReportLevel ReportLevel { get; set; }

    [Parameter]
    public bool Archive { get; set; }

    private bool _downloadReportDialogVisible = false;
    private List<long> _adminCompanyIds = new List<long>();
    /// <summary>
    /// True only when CurrentCompanyId is one of the companies the user administers. It is
    /// recomputed on each parameter set because CurrentCompanyId can change after initialization.
    /// </summary>
    private bool IsAdminForOwningCompany { get; set; }
    private List<Breadcrumbs.BreadCrumb> _breadcrumbs = new List<Breadcrumbs.BreadCrumb>();
    private string _companyOrPropertyName;
    private bool _noFilterResults;
    /// <summary>
    /// The last Incidents reference seen. It is compared by reference, so in-place edits to the
    /// same list do not trigger a rebuild in OnParametersSetAsync.
    /// </summary>
    private List<IncidentListDto> _incidents;


    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IIncidentService IncidentService { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private ICompanyService CompanyService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    
    private ConfirmationDialog _confirmArchiveDialog;
    private IncidentManagerDialog _incidentManagerDialog;
    /// <summary>
    /// Per-status counts taken after every filter except the status filter, so each status shows
    /// how many rows selecting it would give.
    /// </summary>
    private Dictionary<IncidentStatus, int> _incidentsCountByStatus = new Dictionary<IncidentStatus, int>();
    private const string NoResultsImagePath = "./_content/Brirobex.WebBlazor.Components/images/no_incident_results.png";
    private const string NoIncidentsImagePath = "./_content/Brirobex.WebBlazor.Components/images/no_incidents.png";
    
    private string NoIncidentsMessage
    {
        get
        {
            return ReportLevel switch
            {
                ReportLevel.Company => Resource.ThereAreNoIncidentsRecordedForThisCompany,
                _ => Resource.ThereAreNoIncidentsRecordedForThisProperty,
            };
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Initialize _incidentsCountByStatus, to avoid being null when checked for the first time by status filters
        _incidentsCountByStatus = _statusList.ToDictionary(status => status, _ => 0);

        var user = await UserService.GetLoggedInUserAsync(false);

        // Only companies where the user is admin are kept.
        _adminCompanyIds = user.Companies.Where(c => c.IsAdmin).Select(c => c.Id).ToList();
        IsAdminForOwningCompany = CurrentCompanyId.HasValue && _adminCompanyIds.Contains(CurrentCompanyId.Value);
    }

    protected override async Task OnParametersSetAsync()
    {
        // While the parent is loading, nothing is derived from a possibly incomplete list, and
        // _innerLoading keeps its current value.
        if (Loading)
        {
            return;
        }

        if (ReportLevel == ReportLevel.Company && CurrentCompanyId != null)
        {
            _companyOrPropertyName = await CompanyService.GetCompanyNameForId(CurrentCompanyId.Value);
        }
        else
        {
            // Takes the first incident's property name, which is null when the list is empty.
            _companyOrPropertyName = Incidents.Select(i => i.PropertyName).FirstOrDefault();
        }

        // Rebuilt on every parameter set with a single entry pointing at ListUrl.
        _breadcrumbs = new List<Breadcrumbs.BreadCrumb>(1) { new Breadcrumbs.BreadCrumb(Resource.Incidents, ListUrl) };

        IsAdminForOwningCompany = CurrentCompanyId.HasValue && _adminCompanyIds.Contains(CurrentCompanyId.Value);
        // only update the incidents for the filtering if the observed incident changed
        if (_incidents != Incidents)
        {
            _incidentsCountByStatus = _statusList.ToDictionary(status => status,
                status => Incidents.Count(r => r.Status == status));

            // This rebuilds the filtered list from every incident and applies the current filter,
            // including any search text or statuses already set.
            FilteredIncidents = FilterIncidents(Incidents, IncidentsFilter);

            // Starts true and turns false once the first non-loading list has been filtered.
            _innerLoading = false;
        }

        _incidents = Incidents;
        // Distinct property names for the property filter options. Null or blank names are dropped
        // after deduplication.
        PropertyNames = Incidents
            .DistinctBy(incident => incident.PropertyName)
            .Select(incident => incident.PropertyName)
            .Where(name => !name.IsNullOrWhitespace())
            .ToList();
    }

    private bool _innerLoading = true;
    public List<string> PropertyNames { get; set; } = new List<string>();
    public IncidentsFilterModel IncidentsFilter { get; set; } = new IncidentsFilterModel();


    private void ClearSearch()
    {
        IncidentsFilter.SearchText = string.Empty;
    }

    /// <summary>
    /// Every IncidentStatus value. Distinct removes repeats that Enum.GetValues returns when two
    /// members share a numeric value.
    /// </summary>
    private List<IncidentStatus> _statusList = Enum.GetValues(typeof(IncidentStatus)).Cast<IncidentStatus>().Distinct().ToList();

    private List<IncidentListDto> FilterIncidents(List<IncidentListDto> incidents,
        IncidentsFilterModel incidentsFilter)
    {
        // True when the input has items. This lets _noFilterResults tell "filters removed
        // everything" apart from "there were no incidents at all".
        bool isInitialStateWithNoResults = incidents.Count > 0;

        var resultsQuery = incidents.Where(i => i is not null);

        // A case-insensitive substring match on reporter full name, title, localized incident or
        // injury type descriptions, or property name. Any one match keeps the incident, and the ?.
        // with == true treats missing text as no match.
        if (!string.IsNullOrWhiteSpace(incidentsFilter.SearchText))
        {
            resultsQuery = resultsQuery.Where(incident =>
                incident.Reporter?.FullName()?.Contains(incidentsFilter.SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                incident.Title?.Contains(incidentsFilter.SearchText, StringComparison.OrdinalIgnoreCase) == true ||
                incident.IncidentTypes.Any(type =>
                    type.GetLocalizedDescription().Contains(incidentsFilter.SearchText, StringComparison.OrdinalIgnoreCase)) ||
                incident.InjuryTypes.Any(type =>
                    type.GetLocalizedDescription().Contains(incidentsFilter.SearchText, StringComparison.OrdinalIgnoreCase)) ||
                incident.PropertyName?.Contains(incidentsFilter.SearchText, StringComparison.OrdinalIgnoreCase) == true);
        }

        // The local start is converted to UTC and compared inclusively.
        DateTime? dateReportedStartUtc = incidentsFilter.ReportedDateRange.Start?.ToUniversalTime();
        if (dateReportedStartUtc is not null)
        {
            resultsQuery = resultsQuery.Where(incident => incident.DateReportedUtc >= dateReportedStartUtc);
        }

        // The end is pushed to the last second of the chosen day. For example, local midnight at
        // UTC+2 becomes 22:00 UTC of the previous day, then 21:59:59 UTC the next day, which is
        // 23:59:59 local on the chosen day.
        DateTime? dateReportedEndUtc = incidentsFilter.ReportedDateRange.End?.ToUniversalTime().AddDays(1).AddSeconds(-1);
        if (dateReportedEndUtc is not null)
        {
            resultsQuery = resultsQuery.Where(incident => incident.DateReportedUtc <= dateReportedEndUtc);
        }

        // An incident passes if it has at least one of the selected types.
        if (incidentsFilter.IncidentTypes.Any())
        {
            resultsQuery =
                resultsQuery.Where(incident =>
                    incidentsFilter.IncidentTypes.Any(t => incident.IncidentTypes.Contains(t)));
        }

        // Exact, case-sensitive match against the selected property names.
        if (incidentsFilter.PropertyNames.Any())
        {
            resultsQuery =
                resultsQuery.Where(incident => incidentsFilter.PropertyNames.Contains(incident.PropertyName));
        }

        // update the counts based on how the search results
        // default with 0 for use case of searching with no results, reset all their counts
        _incidentsCountByStatus =
            _statusList.ToDictionary(status => status, status => resultsQuery.Count(r => r.Status == status));

        // update state of results after checking the status counts
        if (incidentsFilter.Statuses.Any())
        {
            // Applied after counting, so the counts ignore the status selection. Any selected
            // status matches.
            resultsQuery = resultsQuery.Where(incident => incidentsFilter.Statuses.Contains(incident.Status));
        }

        // resultsQuery is deferred, so each Count above re-ran the whole filter chain. This call
        // runs it once more to materialize the rows.
        var results = resultsQuery.ToList();

        // initial state checks if there are initially incidents to compare with counter
        _noFilterResults = results.Count == 0 && isInitialStateWithNoResults;

        return results.ToList();
    }

    /// <summary>
    /// Only paid incidents open for editing. A click on an unpaid row just triggers a re-render.
    /// </summary>
    private void Callback(TableRowClickEventArgs<IncidentListDto> args)
    {
        if (!args.Item.IsPaid)
        {
            InvokeAsync(StateHasChanged);
        }
        else
        {
            OnEditIncidentClicked.InvokeAsync(args.Item.Id);
        }
    }

    private async Task ArchiveIncident(IncidentListDto incident)
    {
        var result = await _confirmArchiveDialog.Show();

        // Any result other than Yes ends here without calling the service.
        if (result != ConfirmationDialog.DialogResult.Yes)
        {
            return;
        }

        var success = await IncidentService.Archive(incident.Id);

        if (success)
        {
            // Removes the item from the parent's list in place, then refilters so the rows and
            // status counts drop it.
            Incidents.Remove(incident);
            _incidents = Incidents;
            FilteredIncidents = FilterIncidents(_incidents, IncidentsFilter);
        }
    }

    private async Task OpenManagerDialog(IncidentListDto incident)
    {
        var result = await _incidentManagerDialog.Show(incident);

        if (result is not null)
        {
            // Single throws unless exactly one incident has this id. The dialog's result fields
            // are copied into a new profile object.
            Incidents.Single(i => i.Id == incident.Id).Manager = new BasicUserProfileDto()
            {
                UserId = result.UserId,
                FirstName = result.FirstName,
                LastName = result.LastName,
                ProfileImage = result.ProfileImage
            };
        }
        else
        {
            // A null dialog result clears the manager. The success snackbar below is still shown.
            Incidents.Single(i => i.Id == incident.Id).Manager = null;
        }

        // We purposely avoid calling UpdateIncidentManager because performing all updates within the Incident Manager Dialog assisting in the optimized UI that was designed.
        Snackbar.Add("Manager updated", Severity.Success);
        await InvokeAsync(StateHasChanged);
    }

    private async Task UnarchiveIncident(IncidentListDto incident)
    {
        // Unlike archiving, no confirmation is asked. On success the incident is removed from this
        // list and the view refilters.
        var success = await IncidentService.Unarchive(incident.Id);

        if (success)
        {
            Incidents.Remove(incident);
            _incidents = Incidents;

            FilteredIncidents = FilterIncidents(_incidents, IncidentsFilter);
        }
    }

    void OnSelectedIncidentStatusChanged()
    {
        // Refilters from _incidents, the last list stored, with the current filter model.
        FilteredIncidents = FilterIncidents(_incidents, IncidentsFilter);
        InvokeAsync(StateHasChanged);
    }

    private async Task SetIncidentStatus(IncidentListDto incident, IncidentStatus status)
    {
        var update = await IncidentService.UpdateIncidentStatus(incident.Id, status);

        if (update)
        {
            // The local status changes only when the service reports success. The view re-renders
            // either way.
            incident.Status = status;
        }

        await InvokeAsync(StateHasChanged);
    }

    public void FilterChanged()
    {
        // Public entry point for filter inputs. Refiltering uses the stored _incidents rather than
        // re-reading the parameter.
        FilteredIncidents = FilterIncidents(_incidents, IncidentsFilter);
        
        InvokeAsync(StateHasChanged);
    }
}
