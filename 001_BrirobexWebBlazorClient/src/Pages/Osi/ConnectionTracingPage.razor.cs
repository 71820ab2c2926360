/*
 * Runs connection tracing for the active company of an OSI user and sends other users to "/".
 * Initialization starts the property-location cache refresh without waiting on it and fetches the
 * form template and OSI details. Only then are the header, selector and table rendered. When the
 * selector finishes a trace, the page keeps the previous trace options, recomputes the relevant
 * movements and the insights, and makes the table reload. The selector, the table and
 * `PropertySelected` all share the list of selected properties. After rendering, the page awaits
 * the cache task and then clears both loading flags.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Models;
using Brirobex.WebBlazor.Components.OSI.ConnectionTracing;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Services.Caches;
using Brirobex.WebBlazor.Components.Shared;
using Portable.Dtos.Monitor;
using Portable.Dtos.Monitor.OsiDetails;

namespace Brirobex.WebBlazor.Client.Pages.Osi;

[Route("/ConnectionTracing")]
public class ConnectionTracingPage : ComponentBase
{
    [Inject] private IMovementPropertyLocationCacheService MovementPropertyLocationCacheService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IMovementsService MovementsService { get; set; } = null!;
    [Inject] private IMonitorService MonitorService { get; set; } = null!;
    [Inject] private IUserService UserService { get; set; } = null!;

    /// <summary>
    /// Starts as an empty model rather than null. `SetTraceData` copies the trace options out of
    /// this model into each new one.
    /// </summary>
    private ConnectionTraceModel _traceData = new();
    /// <summary>
    /// The same list instance is passed to the header, the selector and the table.
    /// `PropertySelected` adds to it in place, while the two Changed callbacks replace it with
    /// whatever the child sends.
    /// </summary>
    private List<MovementPropertyIdDto> _tableSelectedPropertyIdDtos = new();
    /// <summary>
    /// Both loading flags start true and are only cleared in `OnAfterRenderAsync`, after the cache
    /// task completes. `SetLoading` can also change `_loading` in between.
    /// </summary>
    private bool _loading = true;
    private bool _locationsLoading = true;
    /// <summary>
    /// While true, nothing but the title and an empty container is rendered, so the children never
    /// see a zero company id or an unset industry.
    /// </summary>
    private bool _initializing = true;
    /// <summary>
    /// Readonly and shared with the table. `SetInsightsData` changes its properties instead of
    /// replacing it, so the table sees the new totals through the same reference.
    /// </summary>
    private readonly ConnectionTraceInsightsModel _insightsModel = new();

    private long _companyId;
    private string? _industryIdName;
    private GetMovementFormTemplateDto _movementFormTemplateDto = new();

    private List<MovementTracingStepModel> _relevantMovements = new();
    /// <summary>
    /// Kept so that `OnAfterRenderAsync` can await the cache refresh after the page is on screen,
    /// instead of holding up initialization.
    /// </summary>
    private Task? _propertyLocationsCacheTask;
    private bool _insightsCardExpanded = false;
    
    /// <summary>
    /// These references are filled in when the children render. The `!` uses in `SetTraceData` and
    /// `PropertySelected` count on that having happened.
    /// </summary>
    private ConnectionTracingSelector? _connectionTracingSelector;
    private ConnectionTracingTable? _connectionTracingTable;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexPageTitle>(0);
        builder.AddComponentParameter(1, "Title", Resource.ConnectionTracing);
        builder.CloseComponent();
        builder.AddMarkupContent(2, "\r\n\r\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex flex-column ma-5 h100");
        if (!_initializing)
        {
            builder.OpenComponent<ConnectionTracingHeader>(5);
            builder.AddComponentParameter(6, "TraceData", _relevantMovements);
            builder.AddComponentParameter(7, "CompanyId", _companyId);
            builder.AddComponentParameter(8, "PropertyIdDtos", _tableSelectedPropertyIdDtos);
            builder.AddComponentParameter(9, "IndustryIdName", _industryIdName);
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n        ");

            builder.OpenComponent<ConnectionTracingSelector>(11);
            builder.AddComponentParameter(12, "CompanyId", _companyId);
            builder.AddComponentParameter(13, "OnTraceComplete", EventCallback.Factory.Create<ConnectionTraceModel>(this, SetTraceData));
            builder.AddComponentParameter(14, "OnTraceLoadingChange", EventCallback.Factory.Create<bool>(this, SetLoading));
            builder.AddComponentParameter(15, "IndustryIdName", _industryIdName);
            builder.AddComponentParameter(16, "ExternallySelectedPropertyIds", _tableSelectedPropertyIdDtos);
            builder.AddComponentParameter(17, "ExternallySelectedPropertyIdsChanged",
                EventCallback.Factory.Create<List<MovementPropertyIdDto>>(this, value => _tableSelectedPropertyIdDtos = value));
            builder.AddComponentReferenceCapture(18, component => _connectionTracingSelector = (ConnectionTracingSelector)component);
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\r\n        ");

            builder.OpenComponent<ConnectionTracingTable>(20);
            builder.AddComponentParameter(21, "Class", "mt-5");
            builder.AddComponentParameter(22, "TraceModel", _traceData);
            builder.AddComponentParameter(23, "TraceModelParametersChanged", EventCallback.Factory.Create<ConnectionTraceModel>(this, TraceModelParametersChanged));
            builder.AddComponentParameter(24, "CompanyId", _companyId);
            builder.AddComponentParameter(25, "PropertyLocationsLoading", _locationsLoading);
            builder.AddComponentParameter(26, "Loading", _loading);
            builder.AddComponentParameter(27, "OnPropertySelected", EventCallback.Factory.Create<MovementPropertyIdDto>(this, PropertySelected));
            builder.AddComponentParameter(28, "IndustryIdName", _industryIdName);
            builder.AddComponentParameter(29, "InsightsModel", _insightsModel);
            builder.AddComponentParameter(30, "MovementFormTemplateDto", _movementFormTemplateDto);
            builder.AddComponentParameter(31, "ExternallySelectedPropertyIds", _tableSelectedPropertyIdDtos);
            builder.AddComponentParameter(32, "ExternallySelectedPropertyIdsChanged",
                EventCallback.Factory.Create<List<MovementPropertyIdDto>>(this, value => _tableSelectedPropertyIdDtos = value));
            builder.AddComponentParameter(33, "InsightsCardExpanded", _insightsCardExpanded);
            builder.AddComponentParameter(34, "InsightsCardExpandedChanged",
                EventCallback.Factory.Create<bool>(this, value => _insightsCardExpanded = value));
            builder.AddComponentReferenceCapture(35, component => _connectionTracingTable = (ConnectionTracingTable)component);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        var userInfo = await UserService.GetLoggedInUserAsync();
        // Redirects when the company is not OSI or no company is active. The early return leaves
        // `_initializing` true, so the children are never built.
        if (!userInfo.IsActiveCompanyOsi || !userInfo.ActiveCompanyId.HasValue)
        {
            NavigationManager.NavigateTo("/");
            return;
        }
        _companyId = userInfo.ActiveCompanyId.Value;
        // Not awaited here. The refresh runs alongside the two service calls below.
        _propertyLocationsCacheTask = MovementPropertyLocationCacheService.Update(_companyId);
        var appOsiDetailsTask = MonitorService.GetAppOsiDetails(_companyId);
        // The template is awaited before the OSI details, though both requests are already in
        // flight. A null template is replaced by an empty DTO so the table always gets an
        // instance.
        var templateDto = await MovementsService.GetFormTemplate(_companyId);
        _movementFormTemplateDto = templateDto ?? new GetMovementFormTemplateDto();
        
        var appOsiDetails = await appOsiDetailsTask;
        _industryIdName = appOsiDetails?.IndustryId;
        _initializing = false;
        await InvokeAsync(StateHasChanged);
    }
    
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render but only does work while the cache task exists and locations are
        // still marked loading. Once the flag is cleared, later renders skip this. After a
        // redirect the task is null and the flags stay true.
        if (_propertyLocationsCacheTask != null && _locationsLoading)
        {
            await _propertyLocationsCacheTask;
            _locationsLoading = false;
            _loading = false;
            Serilog.Log.Information("Finished loading");
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Copies `TraceForward`, `TraceBack`, `TracePaths` and `MaxSteps` from the current model into
    /// the incoming one. That way options set earlier survive each new trace from the selector.
    /// </summary>
    private void SetTraceData(ConnectionTraceModel data)
    {
        if (_traceData is not null)
        {
            data.TraceForward = _traceData.TraceForward;
            data.TraceBack = _traceData.TraceBack;
            data.TracePaths = _traceData.TracePaths;
            data.MaxSteps = _traceData.MaxSteps;
        }
        _traceData = data;
        _relevantMovements = _traceData.GetRelevantMovements();
        SetInsightsData();
        // Run through `InvokeAsync` and not awaited, so this method returns before the table has
        // reloaded. `parametersChanged: false` tells the table that this is a new trace rather
        // than an option change.
        InvokeAsync(() => _connectionTracingTable!.ForceDataReload(parametersChanged: false, traceModel: data));
    }
    
    private void SetInsightsData()
    {
        // Every recalculation opens the insights card again, even if the user had collapsed it.
        _insightsCardExpanded = true;
        // The property total is counted with the location cache service, so it depends on how much
        // of the cache has loaded.
        _insightsModel.TotalProperties = _traceData.TotalProperties(MovementPropertyLocationCacheService);
        _insightsModel.TotalMovements = _traceData.GetRelevantMovements().Count;
        _insightsModel.TotalUniqueConnections = _traceData.TotalUniqueConnections();
    }

    private void SetLoading(bool isLoading)
    {
        _loading = isLoading;
    }
    
    private async Task PropertySelected(MovementPropertyIdDto property)
    {
        // A property that is already in the list, by the DTO's equality, is ignored, and the
        // selector is not notified.
        if (_tableSelectedPropertyIdDtos.Contains(property))
        {
            return;
        }

        _tableSelectedPropertyIdDtos.Add(property);
        // The list was changed in place, not replaced, so the selector is told directly and then
        // the page re-renders.
        await _connectionTracingSelector!.ItemsUpdatedExternally();
        await InvokeAsync(StateHasChanged);
    }

    private void TraceModelParametersChanged(ConnectionTraceModel traceModel)
    {
        // Recomputes from `_traceData`, the model the page passes to the table as `TraceModel`,
        // and then refreshes the insights totals.
        _relevantMovements = _traceData.GetRelevantMovements();
        SetInsightsData();
    }
}
