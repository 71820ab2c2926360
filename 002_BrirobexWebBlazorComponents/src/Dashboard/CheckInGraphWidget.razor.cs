/*
 * Shows daily check-in and arrival counts for a company's selected properties, pairs each day with
 * the count from one time range earlier, and totals the current range. After the first render it
 * subscribes to the dashboard service's refresh event and loads data. The Week range fetches only
 * 14 days. Other ranges, or a tab switch away from Week, fetch two years and mark the data fully
 * loaded. Every redraw rebuilds a 731-day dictionary from the cached rows, keeps only the selected
 * property ids, sums the totals from _graphMinimum onward and replaces the four graph series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.Utils;
using Portable.Dtos.Dashboard;
using Brirobex.WebBlazor.Components.OSI;
using Brirobex.WebBlazor.Components.Services;
using Serilog;

namespace Brirobex.WebBlazor.Components.Dashboard;

public partial class CheckInGraphWidget : IDisposable
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IDateTimeProvider DateTimeProvider { get; set; }
    [Inject] private IDashboardService DashboardService { get; set; }
    
    [Parameter] public long? CompanyId { get; set; }
    
    /// <summary>
    /// Total number of properties within the selected company, regardless of filtering state
    /// </summary>
    [Parameter] public long AllPropertyFilterIdsCount { get; set; }
    
    /// <summary>
    /// Rows whose PropertyId is not in this list are left out of every count and series.
    /// </summary>
    [Parameter] public List<long> SelectedPropertyFilterIds { get; set; } = [];
    
    /// <summary>
    /// Display strings for the summed counts of the current range, with group separators; each
    /// redraw resets them to "0" before summing again.
    /// </summary>
    private string _checkInCurrentPeriodCount = "0";
    private string _arrivalCurrentPeriodCount = "0";
    private readonly List<GraphTimeRange> _graphTimeRanges =
    [
        GraphTimeRange.Week,
        GraphTimeRange.Month,
        GraphTimeRange.Quarter,
        GraphTimeRange.HalfYear,
        GraphTimeRange.Year
    ];
    private readonly List<Graph.Series> _seriesList = [];
    
    /// <summary>
    /// Cached rows from the service: about 14 days after a Week refresh, or two years after a full
    /// load; redraws read this cache without fetching.
    /// </summary>
    private List<CheckinDashboardDto> _checkIns = [];

    private Layouts.TabSelect<GraphTimeRange> _tabSelect;
    private GraphTimeRange _selectedTimeRange = GraphTimeRange.Week;
    /// <summary>
    /// Holds the requested range only while a tab switch waits on the two-year load, and is cleared
    /// once the graph is redrawn.
    /// </summary>
    private GraphTimeRange? _loadingTimeRange;
    /// <summary>
    /// Earliest date counted in the current-period totals: today's date minus the selected range.
    /// </summary>
    private DateTime _graphMinimum;
    private DateTime _nowDate;
    /// <summary>
    /// _now keeps the provider's time of day; _nowDate is that date at midnight and anchors every
    /// dictionary key.
    /// </summary>
    private DateTime _now;
    private bool _showGraph;
    /// <summary>
    /// True only after FullLoad fetched two years; a Week refresh resets it, so the next switch to
    /// a longer range fetches again.
    /// </summary>
    private bool _allCheckInsLoaded;
    
    //These values may need to be dynamic at some point - they currently represent the indexes into the list of series provided to the graph component
    private int _currentCheckInsIndex = 3;
    private int _previousCheckInsIndex = 2;
    private int _currentArrivalsIndex = 1;
    private int _previousArrivalsIndex;
    private int _selectedPropertiesCount;
    private HashSet<long> _selectedPropertyIds = [];
    /// <summary>
    /// Becomes true after InitialLoad's first Refresh, so parameter changes before then only record
    /// the selection.
    /// </summary>
    private bool _initialLoadDone;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Removing the handler before adding it leaves at most one subscription of it.
            DashboardService.OnRefresh -= OnRefresh;
            DashboardService.OnRefresh += OnRefresh;
            await InitialLoad();
        }
    }
    
    private void OnRefresh(object sender, EventArgs e)
    {
        // Runs Refresh through InvokeAsync on the component's dispatcher; the returned task is not
        // awaited, so the handler returns at once.
        InvokeAsync(Refresh);
    }
    
    public void Dispose() => DashboardService.OnRefresh -= OnRefresh;
    
    /// <summary>
    /// The count check catches a list whose distinct ids match the stored set but whose length
    /// differs, such as one with an added duplicate; SetEquals catches a different set of the same
    /// size.
    /// </summary>
    private bool SelectedPropertiesHasChanged => _selectedPropertiesCount != SelectedPropertyFilterIds.Count || !_selectedPropertyIds.SetEquals(SelectedPropertyFilterIds);
    
    private bool ShowAddPropertyButton => CompanyId.HasValue && AllPropertyFilterIdsCount == 0;

    protected override async Task OnParametersSetAsync()
    {
        // Only a change in the set of selected properties triggers a redraw.
        if (!SelectedPropertiesHasChanged)
        {
            return;
        }
        _selectedPropertiesCount = SelectedPropertyFilterIds.Count;
        _selectedPropertyIds = SelectedPropertyFilterIds.ToHashSet();
        // Before the first render finishes, InitialLoad draws with the current selection, so only
        // the selection is recorded here.
        if (!_initialLoadDone)
        {
            return;
        }
        await UpdateGraph();
    }
    
    private async Task InitialLoad()
    {
        _now = DateTimeProvider.GetNow();
        _nowDate = _now.Date;
        // Matches the 7-day Week default; Refresh recomputes it from the selected range right
        // after.
        _graphMinimum = _nowDate.AddDays(-7);
        await Refresh();
        _initialLoadDone = true;
        await InvokeAsync(StateHasChanged);
    }

    private async Task Refresh()
    {
        _now = DateTimeProvider.GetNow();
        _nowDate = _now.Date;
        _graphMinimum = _nowDate.Subtract(GetTimeRange(_selectedTimeRange));
        // Week needs only 14 days: 7 for the current period plus 7 shifted forward as the previous
        // period. With no company, FullLoad returns without fetching and the rows already cached
        // are redrawn.
        if (CompanyId.HasValue && _selectedTimeRange == GraphTimeRange.Week)
        {
            _checkIns = await DashboardService.GetCheckInCounts(_nowDate.AddDays(-14).ToUniversalTime(), CompanyId.Value);
            _allCheckInsLoaded = false;
        }
        else
        {
            await FullLoad();
        }
        
        await UpdateGraph();
    }
    
    private async Task FullLoad()
    {
        if (!CompanyId.HasValue)
        {
            return;
        }
        // Two years back matches the 730 past days GetDateDictionary covers.
        _checkIns = await DashboardService.GetCheckInCounts(_nowDate.AddYears(-2).ToUniversalTime(), CompanyId.Value);
        _allCheckInsLoaded = true;
    }
    
    private async Task UpdateGraph()
    {
        var dataPointDictionary = GetDateDictionary();
        // Dictionary order isn't guaranteed, so the points are sorted by date before they become
        // series data.
        var graphData = dataPointDictionary.Select(d => new DashboardGraphSeriesModel
        {
            Date = d.Key,
            CheckInThisPeriodCount = d.Value.CheckInThisPeriodCount,
            CheckInPreviousPeriodCount = d.Value.CheckInPreviousPeriodCount,
            ArrivalThisPeriodCount = d.Value.ArrivalThisPeriodCount,
            ArrivalPreviousPeriodCount = d.Value.ArrivalPreviousPeriodCount
        }).Where(d => d.Date <= _now).OrderBy(d => d.Date).ToList();
        
        SetUpCurrentPeriodTotalCounts(graphData);

        // Hiding the graph, rendering, then yielding one millisecond lets a render without the
        // graph happen before the new series are shown.
        _showGraph = false;
        StateHasChanged();
        await Task.Delay(1);
        
        ReRenderGraphWithSubset(graphData.ToList());
    }

    private void SetUpCurrentPeriodTotalCounts(List<DashboardGraphSeriesModel> graphData)
    {
        _checkInCurrentPeriodCount = "0";
        _arrivalCurrentPeriodCount = "0";
        var checkInCurrentPeriodCount = 0u;
        var arrivalCurrentPeriodCount = 0u;
        
        // With Week and today the 10th, _graphMinimum is the 3rd and days 3 through 10 are summed,
        // eight days inclusive.
        foreach (var item in graphData.Where(d => d.Date >= _graphMinimum))
        {
            checkInCurrentPeriodCount += item.CheckInThisPeriodCount;
            arrivalCurrentPeriodCount += item.ArrivalThisPeriodCount;
        }
        
        // "N0" gives group separators and no decimals under the current culture, e.g. 12345
        // becomes "12,345" in en-US.
        _checkInCurrentPeriodCount = checkInCurrentPeriodCount.ToString("N0");
        _arrivalCurrentPeriodCount = arrivalCurrentPeriodCount.ToString("N0");
    }

    private Dictionary<DateTime, DashboardGraphSeriesModel> GetDateDictionary()
    {
        var dataPointDictionary = new Dictionary<DateTime, DashboardGraphSeriesModel>();
        
        // i runs from -730 through 0, giving 731 day keys including today, each starting at zero
        // counts.
        for (var i = -730; i < 1; i++)
        {
            var date = _nowDate.AddDays(i);
            dataPointDictionary[date] = new DashboardGraphSeriesModel
            {
                Date = date
            };
        }
        
        var selectedPropertiesHashSet = SelectedPropertyFilterIds.ToHashSet();

        foreach (var dto in _checkIns.Where(dto => selectedPropertiesHashSet.Contains(dto.PropertyId)))
        {
            // A row whose Day does not exactly equal one of these midnight keys, or lies outside
            // the two years, adds nothing here.
            if (dataPointDictionary.TryGetValue(dto.Day, out var thisTimeRangeData))
            {
                thisTimeRangeData.CheckInThisPeriodCount += (uint)dto.CheckInCount;
                thisTimeRangeData.ArrivalThisPeriodCount += (uint)dto.ArrivalCount;
            }

            // Each row also counts as "previous" on the day one range later: in Week, a row from
            // 10 days ago lands on 3 days ago, so each day shows the value from seven days before
            // it.
            var previousPeriodDate = dto.Day +  GetTimeRange(_selectedTimeRange);
            if (dataPointDictionary.TryGetValue(previousPeriodDate, out var previousTimeRangeData))
            {
                previousTimeRangeData.CheckInPreviousPeriodCount += (uint)dto.CheckInCount;
                previousTimeRangeData.ArrivalPreviousPeriodCount += (uint)dto.ArrivalCount;
            }
        }
        
        return dataPointDictionary;
    }

    /// <summary>
    /// One day's point: counts for that day and for the day one range earlier.
    /// </summary>
    private class DashboardGraphSeriesModel
    {
        internal DateTime Date { get; set; }
        internal uint CheckInThisPeriodCount { get; set; }
        internal uint CheckInPreviousPeriodCount { get; set; }
        internal uint ArrivalThisPeriodCount { get; set; }
        internal uint ArrivalPreviousPeriodCount { get; set; }
    }

    private void ReRenderGraphWithSubset(List<DashboardGraphSeriesModel> dataSubset)
    {
        // The series are added in a fixed order, and each index field is set to its series'
        // position.
        _seriesList.Clear();
        _seriesList.Add(new Graph.Series
        {
            Name = Resources.Resource.PastArrivals,
            Color = "#A4D0F8",
            DataSource = dataSubset.Select(d => new Services.DataPoint(d.Date, d.ArrivalPreviousPeriodCount)).ToList()
        });
        _previousArrivalsIndex = 0;
        
        _seriesList.Add(new Graph.Series
        {
            Name = Resources.Resource.CurrentArrivals,
            Color = "#176EBF",
            DataSource = dataSubset.Select(d => new Services.DataPoint(d.Date, d.ArrivalThisPeriodCount)).ToList()
        });
        _currentArrivalsIndex = 1;

        _seriesList.Add(new Graph.Series
        {
            Name = Resources.Resource.PastCheckIns,
            Color = "#B5F2B6",
            DataSource = dataSubset.Select(d => new Services.DataPoint(d.Date, d.CheckInPreviousPeriodCount)).ToList()
        });
        _previousCheckInsIndex = 2;
        
        _seriesList.Add(new Graph.Series
        {
            Name = Resources.Resource.CurrentCheckIns,
            Color = "#38B33B",
            DataSource = dataSubset.Select(d => new Services.DataPoint(d.Date, d.CheckInThisPeriodCount)).ToList()
        });
        _currentCheckInsIndex = 3;
        
        _showGraph = true;
        // Not awaited; queues a render that shows the rebuilt series.
        InvokeAsync(StateHasChanged);
    }

    private async Task GraphTimeRangeChanged()
    {
        //This shouldn't happen, but does for some reason??
        if (_tabSelect.SelectedItem == _selectedTimeRange)
        {
            return;
        }
        Log.Information("Check-in graph time range changed from {FromTimeRange} to {ToTimeRange}", _selectedTimeRange, _tabSelect.SelectedItem);
        _selectedTimeRange = _tabSelect.SelectedItem;
        var timeRange = GetTimeRange(_selectedTimeRange);

        // After a Week refresh only 14 days are cached, so a longer range fetches two years first.
        // Later switches, including back to Week, reuse that cache.
        if (!_allCheckInsLoaded)
        {
            _loadingTimeRange = _tabSelect.SelectedItem;
            await FullLoad();
        }
        
        // Uses _nowDate from the last refresh rather than reading the clock again.
        _graphMinimum = _nowDate.Subtract(timeRange);

        await UpdateGraph();
        _loadingTimeRange = null;
    }
    
    private static TimeSpan GetTimeRange(GraphTimeRange timeRange)
    {
        // Months, quarters and years are fixed day counts; an undefined enum value throws
        // ArgumentException.
        return timeRange switch
        {
            GraphTimeRange.Week => TimeSpan.FromDays(7),
            GraphTimeRange.Month => TimeSpan.FromDays(30),
            GraphTimeRange.Quarter => TimeSpan.FromDays(90),
            GraphTimeRange.HalfYear => TimeSpan.FromDays(180),
            GraphTimeRange.Year => TimeSpan.FromDays(365),
            _ => throw new ArgumentException("Invalid time range")
        };
    }
}
