/*
 * A Blazor page component that shows where team members are, filtered by the teams the user picks.
 * OnInitializedAsync settles which company to use, sends users without access home, and shows a
 * paywall when the company lacks the feature. Otherwise Init loads the teams, selects all of them,
 * starts a ten-minute refresh timer and fetches the dashboard. Fetched locations are cached
 * unfiltered, so changing the team selection only refilters the cache. The refresh button and the
 * timer both go through FetchDashboard, and Dispose stops the timer.
 */
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dialogs;
using Brirobex.WebBlazor.Components.Elements;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Models.Teams;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Teams;
using Brirobex.WebBlazor.Components.Shared;
using Brirobex.WebBlazor.Components.Teams;
using BriroBex.Portable.Common.Constants;
using BriroBex.Portable.Common.Enums;
using TimeZoneConverter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Portable.Dtos.Properties;
using Portable.Dtos.Teams;
using Portable.Dtos.User;
using Timer = System.Timers.Timer;

namespace Brirobex.WebBlazor.Components.Network;

/// <summary>
/// The render tree is hand-built in BuildRenderTree, so the sequence numbers passed to the builder
/// must stay constant for each call site across renders.
/// </summary>
public class TeamLocator : ComponentBase, IDisposable
{
    [Parameter]
    public long CompanyId { get; set; }
    
    private List<SelectableTeam> _teamFilterDtos = new();
    
    private IEnumerable<PropertyTextDto> SelectedProperties { get; set; } = new List<PropertyTextDto>();
    private List<PropertyTextDto> _propertyFilterDtos = new();

    /// <summary>
    /// The unfiltered service result, kept so that changing the team selection can refilter without
    /// another fetch.
    /// </summary>
    private List<TeamMemberLocationDto> _rawTeamMemberLocations = new();
    /// <summary>
    /// The subset of the cached locations passed to the dashboard, rebuilt by FilterDashboard.
    /// </summary>
    private List<TeamMemberLocationModel> _filteredTeamMemberLocations = new();

    /// <summary>
    /// Created once with the component and disposed in Dispose, which is why
    /// InitContentRefreshTimer catches ObjectDisposedException.
    /// </summary>
    private readonly Timer _contentRefreshTimer = new();
    private bool _loading;
    private bool _showPaywall;

    private IEnumerable<SelectableTeam> _selectedTeams = new List<SelectableTeam>();

    /// <summary>
    /// Setting this property refilters and re-renders, and the team selector writes through it.
    /// Init assigns the backing field directly, so its initial selection does not trigger a filter
    /// pass.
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
    
    private IEnumerable<long> SelectedTeamIds => _selectedTeams.Select(t => t.Id);

    private IEnumerable<long> SelectedPropertyIds => SelectedProperties.Select(p => p.Id);
    
    /// <summary>
    /// Filtering matches locations to teams by name, not by id.
    /// </summary>
    private HashSet<string> SelectedTeamNames => _selectedTeams.Select(t => t.Name).ToHashSet();

    private MudBlazor.DateRange _datePickerRange;
    private TimeFrame _timeframe;

    private List<TimeFrame> _timeFrames = Enum.GetValues<TimeFrame>().ToList();

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private ITeamLocatorService TeamLocatorService { get; set; }

    [Inject]
    private ITeamService TeamService { get; set; }

    /// <summary>
    /// The page header with its team selector and buttons always renders, and the paywall popup is
    /// added above it when the feature is unavailable. The body shows either a spinner or the
    /// dashboard, depending on _loading.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.NavTeamLocator);
        builder.CloseComponent();

        if (_showPaywall)
        {
            builder.OpenComponent<PaywallPopup>(2);
            builder.AddComponentParameter(3, "Header", Resource.UpgradeToTeamsEssentialsToUnlockTeamLocator);
            builder.AddComponentParameter(4, "BodyText", Resource.KnowWhoIsWorkingAloneOrInFarOffProperties);
            builder.AddComponentParameter(5, "ButtonText", Resource.BookADemo);
            builder.AddComponentParameter(6, "Href", MarketingWebsiteUrls.Demo);
            builder.CloseComponent();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex flex-column");

        builder.OpenComponent<PageHeader>(9);
        builder.AddComponentParameter(10, "ShowDivider", false);
        builder.AddAttribute(11, "HeaderActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MultipleTeamSelector>(12);
            actions.AddComponentParameter(13, "Teams", _teamFilterDtos);
            actions.AddComponentParameter(14, "Disabled", _loading);
            actions.AddComponentParameter(15, "Style", "max-width: 500px; flex-grow: 1");
            // Together with SelectedTeamsChanged below, this forms a two-way binding, so each
            // change in the selector goes through the SelectedTeams setter.
            actions.AddComponentParameter(16, "SelectedTeams", SelectedTeams);
            actions.AddComponentParameter(17, "SelectedTeamsChanged",
                EventCallback.Factory.Create<IEnumerable<SelectableTeam>>(this, value => SelectedTeams = value));
            actions.CloseComponent();
            actions.AddMarkupContent(18, "\r\n            ");

            actions.OpenComponent<BrirobexButton>(19);
            actions.AddComponentParameter(20, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.Community.InternalTeamLocatorHistory)));
            actions.AddComponentParameter(21, "Type", Enums.ButtonType.Tertiary);
            actions.AddComponentParameter(22, "Size", ButtonSize.Lg);
            actions.AddComponentParameter(23, "Class", "mt-6");
            actions.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, Resource.History)));
            actions.CloseComponent();
            actions.AddMarkupContent(26, "\r\n            ");

            actions.OpenComponent<BrirobexButton>(27);
            actions.AddComponentParameter(28, "StartIcon", "icon-refresh-ccw-01");
            actions.AddComponentParameter(29, "Disabled", _loading);
            actions.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, FetchDashboard));
            actions.AddComponentParameter(31, "Size", ButtonSize.Lg);
            actions.AddComponentParameter(32, "Class", "mt-6");
            actions.AddAttribute(33, "ChildContent", (RenderFragment)(content => content.AddContent(34, Resource.Refresh)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        if (_loading)
        {
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "d-flex flex-grow-1 justify-center align-center");
            builder.AddAttribute(37, "style", "height: 500px");
            builder.OpenComponent<CssLoadingSpinner>(38);
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<TeamLocatorDashboard>(39);
            builder.AddComponentParameter(40, "TeamMemberLocations", _filteredTeamMemberLocations);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }
    
    /// <summary>
    /// CompanyId 0 is treated as unset and falls back to the user's active company. For example, 0
    /// with active company 42 becomes 42. If the user has no active company, CompanyId stays 0, the
    /// comparison with a null ActiveCompanyId is true, and the user is redirected.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _loading = true;

        var user = await UserService.GetLoggedInUserAsync();

        if (CompanyId == 0 && user.ActiveCompanyId.HasValue)
        {
            CompanyId = user.ActiveCompanyId.Value;
        }
        
        await UserService.EnsureLoggedInUserActiveCompanyMatches(CompanyId);

        // Access requires the resolved company to be the active one and the user to be a team
        // leader or company admin.
        if (CompanyId != user.ActiveCompanyId || (!user.IsTeamLeader && !user.IsCompanyAdmin))
        {
            Snackbar.Add(Resource.NotAuthorisedToAccessResource, Severity.Warning);
            NavigationManager.NavigateToHome();
            return;
        }

        // With no team locator, _loading is cleared so the header controls stay enabled. Init is
        // skipped, so no timer starts and no data loads.
        if (!user.ActiveCompanyHasTeamLocator)
        {
            _showPaywall = true;
            _loading = false;
            return;
        }
         
        await Init(); 

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Every team starts selected and the list is sorted by name. A null service result leaves both
    /// the filter list and the selection empty, so FilterDashboard returns nothing.
    /// </summary>
    private async Task Init()
    {
        var teams = await TeamService.GetTeamLocatorTeams(CompanyId);

        // When the service returns null, _teamFilterDtos and the selection become empty lists.
        _teamFilterDtos = teams
            ?.Teams
            .Select(t => new SelectableTeam() { Id = t.Id, Name = t.Name, Selected = true, Members = t.Members})
            .OrderBy(t => t.Name)
            .ToList() ?? new List<SelectableTeam>();

        _selectedTeams = _teamFilterDtos;
        
        await InitContentRefreshTimer();
        // The fetch is not awaited, so initialisation finishes and renders while the dashboard
        // loads. FetchDashboard re-renders on its own when done.
        FetchDashboard().FireForgetSafely();
    }

    /// <summary>
    /// Removing the handler before adding it keeps a single subscription if this runs again. Ten
    /// minutes gives an interval of 600000 ms.
    /// </summary>
    private Task InitContentRefreshTimer()
    {
        const int autoRefreshIntervalMinutes = 10;
        
        try
        {
            _contentRefreshTimer.Elapsed -= Reload;
            _contentRefreshTimer.Elapsed += Reload;
            _contentRefreshTimer.Interval = TimeSpan.FromMinutes(autoRefreshIntervalMinutes).TotalMilliseconds;
            _contentRefreshTimer.Start();
        }
        catch (ObjectDisposedException)
        {
            // ignored
        }

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _contentRefreshTimer.Stop();
        _contentRefreshTimer.Dispose();
    }

    /// <summary>
    /// Refilters the cached locations only. No service call is made.
    /// </summary>
    private void SelectedTeamsChanged()
    {
        _filteredTeamMemberLocations = FilterDashboard(_rawTeamMemberLocations);
        InvokeAsync(StateHasChanged);
    }

    private async Task SelectedTimeFrameChanged(TimeFrame timeFrame)
    {
        // Choosing a time frame clears any custom date range.
        _datePickerRange = null;
        _timeframe = timeFrame;
       
        await InvokeAsync(StateHasChanged);
    }

    private async Task DateRangeChanged(MudBlazor.DateRange dateRange)
    {
        _datePickerRange = dateRange;

        await InvokeAsync(StateHasChanged);
    }

    private async Task ReloadAsync() => await FetchDashboard();

    /// <summary>
    /// The timer raises Elapsed off the render context. FetchDashboard marshals its re-render
    /// through InvokeAsync, and the task is not awaited by the timer.
    /// </summary>
    private void Reload(object? sender, ElapsedEventArgs elapsedEventArgs) => ReloadAsync().FireForgetSafely();

    private async Task FetchDashboard()
    {
        // The spinner shows only on the next render, since StateHasChanged is called only after
        // the fetch. If GetDashboard throws, _loading is still reset and the page re-renders.
        _loading = true;
        try
        {
            _rawTeamMemberLocations = await TeamLocatorService.GetDashboard(CompanyId);
            _filteredTeamMemberLocations = FilterDashboard(_rawTeamMemberLocations);
        }
        finally
        {
            _loading = false;
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// A location is kept when at least one of its team names is selected. For example, TeamNames
    /// {North, East} with {East} selected is kept, and with {West} selected it is dropped. Each
    /// kept DTO is wrapped in a new TeamMemberLocationModel.
    /// </summary>
    private List<TeamMemberLocationModel> FilterDashboard(IEnumerable<TeamMemberLocationDto> raw)
    {
        return raw.Where(loc =>
            loc.TeamNames.Any(name => SelectedTeamNames.Contains(name))
        )
            .Select(loc => new TeamMemberLocationModel(loc))
            .ToList();
    }
}
