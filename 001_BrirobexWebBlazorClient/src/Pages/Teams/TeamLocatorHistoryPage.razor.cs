/*
 * Renders the team locator history page: it checks the logged-in user's company and role, loads
 * the company's team locator teams, fetches visit histories from the server and lets the user
 * narrow them by team and property or export them as a report. OnInitializedAsync decides between
 * redirecting, showing the paywall or calling Init, which fills the team list, creates the
 * download wrapper and runs FetchVisitHistories. Time frame and date range changes go back to the
 * server through GetFilter, while team and property selections only re-run FilterHistories over
 * rows already fetched. The _loading flag swaps the results for a spinner and disables most header
 * controls while work runs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Teams;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using Portable.Dtos.User;

namespace Brirobex.WebBlazor.Client.Pages.Teams;

/// <summary>
/// The page is built in code through BuildRenderTree rather than markup, so each component and
/// attribute carries a fixed sequence number that the renderer uses to diff successive renders.
/// </summary>
[Route("/community/internal/team-locator/history")]
public class TeamLocatorHistoryPage : ComponentBase
{
    /// <summary>
    /// Set while initialising or fetching; besides showing the spinner it disables the team
    /// selector, time frame select, date picker and export button.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Stays 0 unless the user has an active company, and 0 never equals a null ActiveCompanyId, so
    /// such a user fails the access check.
    /// </summary>
    private long _companyId;
    /// <summary>
    /// Backing fields are written directly by Init and FetchVisitHistories so that the bulk "select
    /// everything" reset does not trigger a refilter through the property setters.
    /// </summary>
    private IEnumerable<SelectableTeam> _selectedTeams = new List<SelectableTeam>();
    private IEnumerable<PropertyTextDto> _selectedProperties = new List<PropertyTextDto>();

    private List<SelectableTeam> _teamFilterDtos = new List<SelectableTeam>();
    private List<PropertyTextDto> _propertyFilterDtos = new List<PropertyTextDto>();
    /// <summary>
    /// Rows as returned by the server for the current filter; FilterHistories derives the displayed
    /// list from these without a new request.
    /// </summary>
    private List<TeamMemberVisitHistoryDto> _rawTeamMemberVisitHistories = new List<TeamMemberVisitHistoryDto>();
    private List<TeamMemberVisitHistoryModel> _filteredTeamMemberVisitHistories = new List<TeamMemberVisitHistoryModel>();

    /// <summary>
    /// Includes every TimeFrame value, Custom among them, which reveals the date range picker when
    /// chosen.
    /// </summary>
    private readonly List<TimeFrame> _timeFrames = Enum.GetValues<TimeFrame>().ToList();

    private bool _showPaywall;

    // Filters
    private TeamLocatorSortOrder _sortOrder;
    private TimeFrame _timeframe;
    /// <summary>
    /// Non-null only after the picker reports a range; GetFilter then forces the Custom time frame
    /// with these dates.
    /// </summary>
    private DateRange _datePickerRange;

    /// <summary>
    /// Created in Init, so it exists only for users who passed the access and paywall checks.
    /// </summary>
    private DownloadFileWrapper _downloadFileWrapper;

    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IUserService UserService { get; set; }
    [Inject] private ITeamLocatorService TeamLocatorService { get; set; }
    [Inject] private ITeamService TeamService { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }

    /// <summary>
    /// The setter is used by the team selector callback, so every user change immediately refilters
    /// the already fetched rows.
    /// </summary>
    private IEnumerable<SelectableTeam> SelectedTeams
    {
        get => _selectedTeams;
        set
        {
            _selectedTeams = value;
            SelectedTeamsChanged();
        }
    }

    /// <summary>
    /// Like SelectedTeams, the setter refilters locally and does not fetch from the server.
    /// </summary>
    private IEnumerable<PropertyTextDto> SelectedProperties
    {
        get => _selectedProperties;
        set
        {
            _selectedProperties = value;
            SelectedPropertiesChanged();
        }
    }

    private IEnumerable<long> SelectedTeamIds => _selectedTeams.Select(t => t.Id);
    private IEnumerable<long> SelectedPropertyIds => _selectedProperties.Select(p => p.Id);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The paywall popup is added on top of the normal page layout, not instead of it.
        if (_showPaywall)
        {
            builder.OpenComponent<PaywallPopup>(0);
            builder.AddComponentParameter(1, "Header", Resource.UpgradeToTeamsEssentialsToUnlockTeamLocator);
            builder.AddComponentParameter(2, "BodyText", Resource.KnowWhoIsWorkingAloneOrInFarOffProperties);
            builder.AddComponentParameter(3, "ButtonText", Resource.BookADemo);
            builder.AddComponentParameter(4, "Href", MarketingWebsiteUrls.Demo);
            builder.CloseComponent();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-flex flex-column pa-4 pa-lg-8");

        builder.OpenComponent<PageHeader>(7);
        builder.AddComponentParameter(8, "Header", Resource.History);
        builder.AddComponentParameter(9, "BackButtonClicked", EventCallback.Factory.Create(this, BackToTeamLocatorDashboard));
        builder.AddComponentParameter(10, "HeaderActions", (RenderFragment)BuildHeaderActions);
        builder.CloseComponent();

        if (_loading)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex flex-grow-1 justify-center align-center");
            builder.AddAttribute(13, "style", "height: 500px");
            builder.OpenComponent<CssLoadingSpinner>(14);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<TeamLocatorHistory>(15);
            builder.AddComponentParameter(16, "TeamMemberVisitHistories", _filteredTeamMemberVisitHistories);
            builder.AddComponentParameter(17, "SortOrder", _sortOrder);
            // Changing the sort order only stores the value; it reaches the server with the next
            // fetch or export through GetFilter.
            builder.AddComponentParameter(18, "SortOrderChanged", EventCallback.Factory.Create<TeamLocatorSortOrder>(this, value => { _sortOrder = value; }));
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    private void BuildHeaderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mt-md-n6");
        builder.OpenComponent<MultipleTeamSelector>(2);
        builder.AddComponentParameter(3, "Teams", _teamFilterDtos);
        builder.AddComponentParameter(4, "Disabled", _loading);
        builder.AddComponentParameter(5, "Style", "max-width: 500px; flex-grow: 1");
        builder.AddComponentParameter(6, "SelectedTeams", SelectedTeams);
        builder.AddComponentParameter(7, "SelectedTeamsChanged", EventCallback.Factory.Create<IEnumerable<SelectableTeam>>(this, value => { SelectedTeams = value; }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(8, "\r\n\r\n            ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "mt-md-n6");
        builder.OpenComponent<BrirobexSelect<TimeFrame>>(11);
        builder.AddComponentParameter(12, "Items", _timeFrames);
        builder.AddComponentParameter(13, "Disabled", _loading);
        builder.AddComponentParameter(14, "SelectedItem", _timeframe);
        builder.AddComponentParameter(15, "SelectedItemChanged", EventCallback.Factory.Create<TimeFrame>(this, SelectedTimeFrameChanged));
        builder.AddComponentParameter(16, "ToStringFunc", new Func<TimeFrame, string>(t => t.GetDescriptionFromEnumValue()));
        builder.AddComponentParameter(17, "Label", Resource.SelectDate);
        builder.CloseComponent();
        builder.CloseElement();

        // The picker appears only for the Custom time frame and stays disabled until at least one
        // team is selected.
        if (_timeframe == TimeFrame.Custom)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "custom-date-range-wrap");
            builder.OpenComponent<MudDateRangePicker>(20);
            builder.AddComponentParameter(21, "Variant", Variant.Outlined);
            builder.AddComponentParameter(22, "PickerVariant", PickerVariant.Dialog);
            builder.AddComponentParameter(23, "Label", Resource.SelectDateRange);
            builder.AddComponentParameter(24, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, DateRangeChanged));
            builder.AddComponentParameter(25, "MaxDate", (DateTime?)DateTime.Today);
            builder.AddComponentParameter(26, "Disabled", !SelectedTeamIds.Any() || _loading);
            builder.AddComponentParameter(27, "AnchorOrigin", Origin.BottomRight);
            builder.AddComponentParameter(28, "Style", "margin-top: 6px; max-width: 300px; height: 46px");
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "mt-md-n6");
        builder.OpenComponent<MultiplePropertySelector>(31);
        builder.AddComponentParameter(32, "Properties", _propertyFilterDtos);
        builder.AddComponentParameter(33, "SelectorStyle", "max-width: 500px; flex-grow: 1");
        builder.AddComponentParameter(34, "SelectedProperties", SelectedProperties);
        builder.AddComponentParameter(35, "SelectedPropertiesChanged", EventCallback.Factory.Create<IEnumerable<PropertyTextDto>>(this, value => { SelectedProperties = value; }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(36, "\r\n            ");

        builder.OpenComponent<BrirobexButton>(37);
        builder.AddComponentParameter(38, "StartIcon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zm-8 2V5h2v6h1.17L12 13.17 9.83 11H11zm-6 7h14v2H5z\"/>");
        builder.AddComponentParameter(39, "Size", ButtonSize.Small);
        builder.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Export));
        // Export is possible only once filtered rows exist, which also means Init has run and
        // created the download wrapper.
        builder.AddComponentParameter(41, "Disabled", !_filteredTeamMemberVisitHistories.Any() || _loading);
        builder.AddComponentParameter(42, "ChildContent", (RenderFragment)(content => content.AddContent(43, Resource.Export)));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        _loading = true;

        var user = await UserService.GetLoggedInUserAsync(forceRefresh: false);

        // Keeps the previous company id when the user has no active company.
        _companyId = user.ActiveCompanyId ?? _companyId;
        await UserService.EnsureLoggedInUserActiveCompanyMatches(_companyId);

        var selectedCompanyIsUsersActiveCompany = _companyId == user.ActiveCompanyId;
        // The `or` combines two property patterns on user, so the check reads: the company matches
        // and the user is a team leader or a company admin.
        var userCanAccessPage = selectedCompanyIsUsersActiveCompany && user is { IsTeamLeader: true } or { IsCompanyAdmin: true };

        if (!userCanAccessPage)
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();

            return;
        }

        // Users allowed in but whose company lacks team locator see the paywall; Init is skipped,
        // so the filter lists and history stay empty.
        if (!user.ActiveCompanyHasTeamLocator)
        {
            _showPaywall = true;

            _loading = false;

            return;
        }

        await Init();

        _loading = false;

        await InvokeAsync(StateHasChanged);
    }

    private async Task Init()
    {
        var teams = await TeamService.GetTeamLocatorTeams(_companyId);
        // All teams start selected and sorted by name; a null response gives an empty list, which
        // makes FilterHistories return nothing.
        _teamFilterDtos = teams?.Teams.Select(t => new SelectableTeam { Id = t.Id, Name = t.Name, Selected = true, Members = t.Members }).OrderBy(t => t.Name).ToList() ?? new();
        _selectedTeams = _teamFilterDtos;

        // The wrapper is created before the first fetch so Export can use it once results are
        // shown.
        _downloadFileWrapper = await DownloadFileWrapper.CreateInstance(JsRuntime);

        await FetchVisitHistories();
    }

    private async Task FetchVisitHistories()
    {
        _loading = true;

        var teamVisitHistoryFilter = GetFilter();

        // this should never really happen, but in case the Date Range is wrong, just return
        if (teamVisitHistoryFilter.TimeFrame is TimeFrame.Custom && teamVisitHistoryFilter.CustomStartTime == DateTime.MinValue && teamVisitHistoryFilter.CustomEndTime == DateTime.MinValue)
        {
            _loading = false;
            return;
        }

        var teamLocatorHistory = await TeamLocatorService.GetTeamLocatorHistory(_companyId, teamVisitHistoryFilter);

        _rawTeamMemberVisitHistories = teamLocatorHistory.Histories;
        _propertyFilterDtos = teamLocatorHistory.PropertiesFilterDto;
        // Each fetch resets the property selection to every property the server returned, so
        // earlier property deselections are lost.
        _selectedProperties = _propertyFilterDtos;

        _loading = false;

        // Team selections are sent to the server and also applied here; for example, deselecting a
        // team before a fetch leaves its rows out of the raw data, and reselecting it later shows
        // them only after the next fetch.
        _filteredTeamMemberVisitHistories = FilterHistories(_rawTeamMemberVisitHistories);

        await InvokeAsync(StateHasChanged);
    }

    private void SelectedTeamsChanged()
    {
        _filteredTeamMemberVisitHistories = FilterHistories(_rawTeamMemberVisitHistories);

        InvokeAsync(StateHasChanged);
    }

    private void SelectedPropertiesChanged()
    {
        _filteredTeamMemberVisitHistories = FilterHistories(_rawTeamMemberVisitHistories);

        InvokeAsync(StateHasChanged);
    }

    private async Task DateRangeChanged(DateRange dateRange)
    {
        _datePickerRange = dateRange;

        await FetchVisitHistories();

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Uses the same filter as the on-screen fetch, so the report follows the current teams,
    /// properties, time frame, date range and sort order; nothing is downloaded when the service
    /// returns null.
    /// </summary>
    private async void Export()
    {
        var filter = GetFilter();

        var fileDto = await TeamLocatorService.GetTeamLocatorHistoryReport(_companyId, filter);

        if (fileDto is not null)
        {
            await _downloadFileWrapper.DownloadAs(fileDto.FileName, fileDto.Bytes);
        }
    }

    private async Task SelectedTimeFrameChanged(TimeFrame timeFrame)
    {
        // Clearing the range makes GetFilter send the chosen time frame instead of stale custom
        // dates; picking Custom here then waits in FetchVisitHistories until a range is supplied.
        _datePickerRange = null;
        _timeframe = timeFrame;

        await FetchVisitHistories();

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Keeps a row when any of its team ids is selected and its property id is selected; e.g.
    /// TeamIds [3, 7] with PropertyId 12 passes for teams {7} and properties {12, 15} but fails for
    /// properties {15}. An empty team or property selection yields an empty list.
    /// </summary>
    private List<TeamMemberVisitHistoryModel> FilterHistories(IEnumerable<TeamMemberVisitHistoryDto> raw)
    {
        var filtered = raw
            .Where(h => h.TeamIds.Any(id => SelectedTeamIds.Contains(id))
                     && SelectedPropertyIds.Contains(h.PropertyId))
            .Select(h => new TeamMemberVisitHistoryModel(h))
            .ToList();

        return filtered;
    }

    private TeamLocatorHistoryFilterDto GetFilter()
    {
        var teamVisitHistoryFilter = new TeamLocatorHistoryFilterDto
        {
            TeamIds = SelectedTeamIds.ToList(),
            PropertyIds = SelectedPropertyIds.ToList(),
            TimeFrame = _timeframe,
            SortOrder = _sortOrder
        };

        // A picked range overrides the selected time frame; e.g. a Last-week selection with a
        // stored range of the 1st to the 5th is sent as Custom with those start and end times.
        if (_datePickerRange != null)
        {
            teamVisitHistoryFilter.TimeFrame = TimeFrame.Custom;
            teamVisitHistoryFilter.CustomStartTime = Convert.ToDateTime(_datePickerRange.Start);
            teamVisitHistoryFilter.CustomEndTime = Convert.ToDateTime(_datePickerRange.End);
        }

        return teamVisitHistoryFilter;
    }


    /// <summary>
    /// Returns to the team locator dashboard page when the header's back button is clicked.
    /// </summary>
    private void BackToTeamLocatorDashboard() => NavigationManager.NavigateTo(PageUrls.Community.InternalTeamLocator);
}
