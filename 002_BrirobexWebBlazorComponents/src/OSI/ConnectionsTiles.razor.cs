/*
 * Fetches daily connection and check-in counts from the injected dashboard service and draws them
 * as two graph cards that share one date range. A host first calls RefreshDataFromServer to pull
 * the raw counts into the two lists. It then calls UpdateData to set the range, hand each list to
 * the day filler and turn the rows into the series' points; that call also marks the component
 * Loaded. OnInitialized fixes which series each card shows, and a refresh may add the bin
 * movements series once any day reports a nonzero bin count. Nothing renders until both Show and
 * Loaded are true.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.OSI.Dashboard;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Utils;
using Portable.Dtos.Monitor;

namespace Brirobex.WebBlazor.Components.OSI;

public class ConnectionsTiles : ComponentBase, IDashboardTiles
{
    /// <summary>
    /// Raw per-day rows from the last refresh. They start empty so UpdateData can run before any
    /// refresh. The service may return null here, and UpdateData turns that back into an empty
    /// list.
    /// </summary>
    private List<ConnectionCountsForDateDto> _connectionCounts = new List<ConnectionCountsForDateDto>();
    private List<MonitoredVisitsForDateDto> _checkInCounts = new List<MonitoredVisitsForDateDto>();

    /// <summary>
    /// Series drawn on the first card. OnInitialized adds three and a refresh may add the bin
    /// series; nothing here removes one, so the list only grows.
    /// </summary>
    private readonly List<Graph.Series> _connectionSeriesList = new List<Graph.Series>();

    /// <summary>
    /// Public, unlike the other series, but its points are rebuilt by UpdateData in the same way as
    /// the others.
    /// </summary>
    public Graph.Series TotalConnectionsSeries = new Graph.Series 
    { 
        Name = Resource.TotalMovements,
        Color = "#121424"
    };

    /// <summary>
    /// Uses the same colour string as the check-ins series on the second card.
    /// </summary>
    private Graph.Series _checkInConnectionsSeries = new Graph.Series 
    { 
        Name = Resource.CheckInConnections,
        Color = "#2DA95F"
    };
    
    private Graph.Series _recordedMovementsSeries = new Graph.Series
    { 
        Name = Resource.RecordedMovements,
        Color = "#0099CC"
    };

    /// <summary>
    /// Stays out of _connectionSeriesList until a refresh sees a nonzero bin count. UpdateData
    /// still fills its points on every call.
    /// </summary>
    private Graph.Series _binMovementsSeries = new Graph.Series
    { 
        Name = Resource.BinMovements,
        Color = "#FFD700"
    };

    /// <summary>
    /// Series for the second card; OnInitialized gives it only the check-ins series.
    /// </summary>
    private readonly List<Graph.Series> _checkInSeriesList = new List<Graph.Series>();

    private Graph.Series _checkInsSeries = new Graph.Series
    { 
        Name = Resource.CheckIns,
        Color = "#2DA95F"
    };

    [Parameter]
    public bool Show { get; set; } = false;

    [Inject]
    private IOsiDashboardService OsiDashboardService { get; set; }

    /// <summary>
    /// Set to true by UpdateData and never cleared here. Together with Show it decides whether
    /// anything renders.
    /// </summary>
    public bool Loaded { get; set; } = false;
    
    /// <summary>
    /// Date bounds passed to both cards. They hold default DateTime until UpdateData sets them,
    /// which does not matter because nothing renders before Loaded.
    /// </summary>
    private DateTime _startDate;
    private DateTime _endDate;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Returns before opening any component, so a hidden or not-yet-loaded tile renders an
        // empty tree.
        if (!Show || !Loaded)
        {
            return;
        }
        // The integer arguments are sequence numbers the renderer uses to match nodes between
        // renders, so keep them unique and unchanged. Both cards get the same Minimum and Maximum,
        // so they cover the same dates.
        __builder.OpenComponent<GraphCard>(0);
        __builder.AddComponentParameter(1, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Resource.TotalMovements));
        __builder.AddComponentParameter(2, "SeriesList", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Graph.Series>>(_connectionSeriesList));
        __builder.AddComponentParameter(3, "IsStacked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
        __builder.AddComponentParameter(4, "Minimum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(_startDate));
        __builder.AddComponentParameter(5, "Maximum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(_endDate));
        __builder.CloseComponent();
        __builder.AddMarkupContent(6, "\r\n\r\n");
        __builder.OpenComponent<GraphCard>(7);
        __builder.AddComponentParameter(8, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Resource.CheckIns));
        __builder.AddComponentParameter(9, "SeriesList", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Graph.Series>>(_checkInSeriesList));
        __builder.AddComponentParameter(10, "IsStacked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
        __builder.AddComponentParameter(11, "Minimum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(_startDate));
        __builder.AddComponentParameter(12, "Maximum", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(_endDate));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Registers the fixed series once for each instance. The same series objects stay in the
    /// lists, so later UpdateData calls only swap their DataSource and the lists never need
    /// rebuilding.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        _connectionSeriesList.Add(TotalConnectionsSeries);
        _connectionSeriesList.Add(_checkInConnectionsSeries);
        _connectionSeriesList.Add(_recordedMovementsSeries);
        _checkInSeriesList.Add(_checkInsSeries);
    }

    /// <summary>
    /// Only stores raw rows and possibly extends the series list. It neither rebuilds points nor
    /// re-renders, so UpdateData must follow for the new counts to appear.
    /// </summary>
    public async Task RefreshDataFromServer()
    {
        // The two fetches run one after the other. If the second throws, the new connection counts
        // are already stored, while the check-in counts and the bin check stay as they were.
        var connectionCounts = await OsiDashboardService.GetDailyConnectionCounts();
        _connectionCounts = connectionCounts;

        var checkInCounts = await OsiDashboardService.GetDailyCheckInCounts();
        _checkInCounts = checkInCounts;

        // if not already present, add the bin movements series
        if (!_connectionSeriesList.Contains(_binMovementsSeries))
        {
            // do we have any bin movements in our results? Note, this only actually needs to be done once
            if (_connectionCounts != null && _connectionCounts.Any(cc => cc.BinMovementsCount != 0))
            {
                _connectionSeriesList.Add(_binMovementsSeries);
            }
        }
    }

    public void UpdateData(DateTime requestedStartDate, DateTime requestedEndDate)
    {
        _startDate = requestedStartDate;
        _endDate = requestedEndDate;

        // Replacing a null result with an empty list keeps the filler and the Select calls below
        // from dereferencing null.
        if (_connectionCounts == null)
        {
            _connectionCounts = new List<ConnectionCountsForDateDto>();
        }

        if (_checkInCounts == null)
        {
            _checkInCounts = new List<MonitoredVisitsForDateDto>();
        }

        // Each filler receives the list, a factory that builds a zero-count row for a given date,
        // and the requested range.
        DateDtoUtils<ConnectionCountsForDateDto>.FillInMissingDaysBeforeData(_connectionCounts, MakeZeroCountConnectionsDto, requestedStartDate, requestedEndDate);
        DateDtoUtils<MonitoredVisitsForDateDto>.FillInMissingDaysBeforeData(_checkInCounts, MakeZeroCountCheckInsDto, requestedStartDate, requestedEndDate);

        // Each row becomes one point holding its date and a count cast to uint. For example, a row
        // dated d with Total 12 gives DataPoint(d, 12). The lists are rebuilt on every call, so
        // points do not pile up across calls.
        TotalConnectionsSeries.DataSource = _connectionCounts.Select(a => new Services.DataPoint(a.Date, (uint)a.Total)).ToList();
        _checkInConnectionsSeries.DataSource = _connectionCounts.Select(a => new Services.DataPoint(a.Date, (uint)a.CheckInConnectionsCount)).ToList();
        _recordedMovementsSeries.DataSource = _connectionCounts.Select(a => new Services.DataPoint(a.Date, (uint)a.RecordedMovementsCount)).ToList();
        // Filled even when the bin series is not in the card's list, so it already has current
        // points if a later refresh adds it.
        _binMovementsSeries.DataSource = _connectionCounts.Select(a => new Services.DataPoint(a.Date, (uint)a.BinMovementsCount)).ToList();    

        _checkInsSeries.DataSource = _checkInCounts.Select(a => new Services.DataPoint(a.Date, (uint)a.Count)).ToList();

        // Loaded is set even while the tile is hidden. StateHasChanged runs only when Show is
        // true, so a hidden tile shows its data on the first render after Show becomes true.
        Loaded = true;
        if (Show)
        {
            StateHasChanged();
        }
    }

    /// <summary>
    /// Factory handed to the filler; it makes a padding row for the given date with the recorded,
    /// check-in and bin counts set to zero.
    /// </summary>
    private ConnectionCountsForDateDto MakeZeroCountConnectionsDto(DateTime date)
    {
        return new ConnectionCountsForDateDto()
        {
            Date = date,
            RecordedMovementsCount = 0,
            CheckInConnectionsCount = 0,
            BinMovementsCount = 0
        };
    }

    /// <summary>
    /// Check-in counterpart of the factory above: a row for the given date with Count zero.
    /// </summary>
    private MonitoredVisitsForDateDto MakeZeroCountCheckInsDto(DateTime date)
    {
        return new MonitoredVisitsForDateDto()
        {
            Date = date,
            Count = 0
        };
    }
}
