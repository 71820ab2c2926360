/*
 * Code-behind for a Blazor component that shows traced movements either on a map or in a paged,
 * sortable MudTable. The table's server-data callback sorts and pages an in-memory list taken from
 * TraceModel rather than querying a server. ForceDataReload sets a dirty flag and then reloads the
 * map and the table, so the next table callback rebuilds its list. The last sorted list and page
 * result are cached between callbacks. Property selection, insights expansion and parameter
 * changes are reported to the parent through EventCallbacks.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Monitor;
using static BriroBex.Portable.Common.Extensions.IntegerExtensions;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.Constants;

namespace Brirobex.WebBlazor.Components.OSI.ConnectionTracing;

public partial class ConnectionTracingTable : ComponentBase
{
    [Parameter]
    public ConnectionTraceModel TraceModel { get; set; }

    [Parameter]
    public EventCallback<ConnectionTraceModel> TraceModelParametersChanged { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public EventCallback<MovementPropertyIdDto> OnPropertySelected { get; set; }

    [Parameter]
    public bool PropertyLocationsLoading { get; set; }

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public long CompanyId { get; set; }

    [Parameter]
    public string IndustryIdName { get; set; }

    [Parameter] 
    public List<MovementPropertyIdDto> ExternallySelectedPropertyIds { get; set; }

    [Parameter] 
    public EventCallback<List<MovementPropertyIdDto>> ExternallySelectedPropertyIdsChanged { get; set; }

    [Parameter]
    public bool InsightsCardExpanded { get; set; } = false; // false by default, but this could be set from outside

    [Parameter]
    public EventCallback<bool> InsightsCardExpandedChanged { get; set; }

    [Parameter]
    public ConnectionTraceInsightsModel InsightsModel { get; set; }

    [Parameter]
    public GetMovementFormTemplateDto MovementFormTemplateDto { get; set; }

    [Inject] private IPropertyService PropertyService { get; set; }

    [Inject] private IMonitoredPropertiesService MonitoredPropertiesService { get; set; }

    [Inject] private Services.Caches.IMovementPropertyLocationCacheService MovementPropertyLocationCacheService { get; set; }

    /// <summary>
    /// Starts true, so ForceDataReload reloads the map unless this flag has been cleared.
    /// </summary>
    private bool _displayModeIsMap = true;
    private readonly int _pageSize = 10;
    private ConnectionTracingMap _map;
    private MudTable<MovementTracingStepModel> _table;
    private MovementTracingStepModel _currentOpenPopup = new MovementTracingStepModel();
    /// <summary>
    /// Starts empty. A first table callback with page 0, a null sort label and the default sort
    /// direction matches the cache check and returns this empty result until ForceDataReload sets
    /// the dirty flag.
    /// </summary>
    private TableData<MovementTracingStepModel> _lastTableData =  new TableData<MovementTracingStepModel>();
    private List<MovementTracingStepModel> _sortedData = new List<MovementTracingStepModel>();
    private int _lastPage;
    private string _lastSortLabel;
    private SortDirection _lastSortDirection;
    /// <summary>
    /// Set by ForceDataReload and cleared once FakeServerReload has rebuilt and re-sorted the list.
    /// </summary>
    private bool _dataHasChanged = false;

    /// <summary>
    /// A non-null traceModel replaces the bound TraceModel locally, and in that case the map reload
    /// is skipped. The table is still reloaded and the parent is only told when parametersChanged
    /// is true.
    /// </summary>
    public async Task ForceDataReload(bool parametersChanged = false, ConnectionTraceModel traceModel = null)
    {
        if (traceModel != null)
        {
            TraceModel = traceModel;
        }

        _dataHasChanged = true;

        // Requires map mode, a captured map reference and no new model passed in.
        if (_displayModeIsMap && _map != null && traceModel == null)
        {
            await _map.ReloadMap(false);
        }

        if (_table != null)
        {
            // Makes the table call FakeServerReload again, which sees the dirty flag and rebuilds
            // its list from TraceModel.
            await _table.ReloadServerData();
        }

        if (parametersChanged)
        {
            // Sent after both reloads, carrying whichever TraceModel is now current.
            await TraceModelParametersChanged.InvokeAsync(TraceModel);
        }
        
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Serves table requests from memory: it re-sorts only when the data or the sort has changed,
    /// and it re-slices for every new page.
    /// </summary>
    private Task<TableData<MovementTracingStepModel>> FakeServerReload(TableState state, CancellationToken cancellationToken)
    {
        var page = state.Page;
        var sortLabel = state.SortLabel;
        var sortDirection = state.SortDirection;

        // Don't re-set the data if we already have it...
        if (!_dataHasChanged && page == _lastPage && sortLabel == _lastSortLabel && sortDirection == _lastSortDirection)
        {
            return Task.FromResult(_lastTableData);
        }

        // A page change on its own skips this block, reusing _sortedData and only taking a new
        // slice.
        if (_dataHasChanged || sortLabel != _lastSortLabel || sortDirection != _lastSortDirection)
        {
            // Fetched fresh on each rebuild. A sort label not listed below leaves the rows in the
            // order GetRelevantMovements returns them.
            _sortedData = TraceModel.GetRelevantMovements();
            
            switch (state.SortLabel)
            {
                case "DateTimeUtc":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.DateTimeUtc).ToList();
                    break;
                case "SourceProperty":
                    // Compares the string form of the property, not any numeric id.
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.SourceProperty.ToString()).ToList();
                    break;
                case "DestinationProperty":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.DestinationProperty.ToString()).ToList();
                    break;
                case "MovementType":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.MovementType).ToList();
                    break;
                case "BackStep":
                    // A null step becomes int.MinValue, so rows without a step sort as the lowest
                    // value instead of failing the comparison.
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.BackStep.GetValueOrDefault(int.MinValue)).ToList();
                    break;
                case "ForwardStep":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.ForwardStep.GetValueOrDefault(int.MinValue)).ToList();
                    break;
                case "ShortestPathStep":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.ShortestPathStep.GetValueOrDefault(int.MinValue)).ToList();
                    break;
                case "ObfuscatedUserId":
                    _sortedData = _sortedData.OrderByDirection(state.SortDirection, o => o.ObfuscatedUserId).ToList();
                    break;
            }

            _lastSortDirection = sortDirection;
            _lastSortLabel = sortLabel;
            _dataHasChanged = false;
        }

        _lastPage = page;

        // Page is zero-based. For example, page 2 with size 10 skips 20 and takes 10; with 25 rows
        // this yields 5 rows and TotalItems is 25.
        var pagedData = _sortedData.Skip(state.Page * state.PageSize).Take(state.PageSize).ToArray();

        _lastTableData = new TableData<MovementTracingStepModel>() {TotalItems = _sortedData.Count, Items = pagedData};
        
        return Task.FromResult(_lastTableData);
    }

    private void PropertySelected(MovementPropertyIdDto property)
    {
        // The returned task is not awaited, so any work the parent does finishes after this method
        // returns.
        OnPropertySelected.InvokeAsync(property);
    }

    private void PageChanged(int pageNum)
    {
        // The pager reports 1-based numbers and the table expects a zero-based index, so page 3
        // navigates to index 2.
        _table.NavigateTo(pageNum - 1);
    }

    private string GetBackStepToolTipText(MovementTracingStepModel dto)
    {
        // A null BackStep yields a null tooltip instead of a formatted string.
        return dto.BackStep?.FormatCountWithPluralisation(Resources.Resource.BackwardStepByXMovementsFormatSingular, Resources.Resource.BackwardStepByXMovementsFormatPlural);
    }

    private string GetForwardStepToolTipText(MovementTracingStepModel dto)
    {
        return dto.ForwardStep?.FormatCountWithPluralisation(Resources.Resource.ForwardStepByXMovementsFormatSingular, Resources.Resource.ForwardStepByXMovementsFormatPlural);
    }
    
    /// <summary>
    /// Flips the local value first and then reports it to the parent without awaiting the callback.
    /// </summary>
    private void ExpandInsights()
    {
        InsightsCardExpanded = !InsightsCardExpanded;
        InsightsCardExpandedChanged.InvokeAsync(InsightsCardExpanded);
    }

    /// <summary>
    /// Picks the combined text when both types are selected, a formatted single-type text when
    /// exactly one is selected, and null when neither is.
    /// </summary>
    private string GetTotalMovementsText()
    {
        if (TraceModel.SelectedConnectionTypes.Any(m => m == OsiConnectionType.CheckIn) && TraceModel.SelectedConnectionTypes.Any(m => m == OsiConnectionType.MovementF))
        {
            return Resources.Resource.TotalMovementsTooltipBothTypes;
        }
        
        if (TraceModel.SelectedConnectionTypes.Any(m => m == OsiConnectionType.CheckIn))
        {
            return string.Format(Resources.Resource.TotalMovementsTooltip, Resources.Resource.CheckInMovements);
        }

        if (TraceModel.SelectedConnectionTypes.Any(m => m == OsiConnectionType.MovementF))
        {
            return string.Format(Resources.Resource.TotalMovementsTooltip, Resources.Resource.RecordedMovementsText);
        }

        return null;
    }
}
