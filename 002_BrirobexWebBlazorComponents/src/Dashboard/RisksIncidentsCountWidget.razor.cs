/*
 * Shows a dashboard widget with two cards, incidents and risks, each holding two metric counts for
 * the last seven days, narrowed to the selected properties. Refresh fetches risk and incident rows
 * for the company, then RefreshFilters sums the cached rows into four counters that the render
 * tree reads. Later parameter updates only rerun RefreshFilters on the cached rows, with no new
 * fetch. The component subscribes to the service's OnRefresh event on init and unsubscribes on
 * Dispose, and the Loading flag is passed to every MetricCard while the calls run.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Dashboard;

namespace Brirobex.WebBlazor.Components.Dashboard;

public class RisksIncidentsCountWidget : ComponentBase, IDisposable
{
    [Parameter]
    public long? CompanyId { get; set; }

    [Parameter]
    public long AllPropertyFilterIdsCount { get; set; }

    [Inject]
    private IDashboardService DashboardService { get; set; }

    [Parameter]
    public List<long> SelectedPropertyFilterIds { get; set; } = [];

    private List<RiskDashboardDto> _unActionedRisksCountDtos = [];

    private List<IncidentDashboardDto> _incidentsCountDtos = [];

    private int _selectedPropertiesCount;

    private bool _initialLoadDone;

    [Parameter]
    public bool CompanyIncidentsEnabled { get; set; }

    /// <summary>
    /// Compares counts only, e.g. 5 selected ids against a total of 5 gives true.
    /// </summary>
    private bool AllPropertiesSelected => SelectedPropertyFilterIds.Count == AllPropertyFilterIdsCount;

    private bool NoPropertiesSelected => !SelectedPropertyFilterIds.Any();

    private bool _loading;
    private bool Loading
    {
        get => _loading;
        set
        {
            // Returning on an unchanged value avoids queuing a redundant re-render.
            if(_loading == value) return;

            _loading = value;
            // Queues StateHasChanged on the component's dispatcher; the returned task is not
            // awaited.
            InvokeAsync(StateHasChanged);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "hazards-incidents-container");

        builder.OpenComponent<DashboardCard>(3);
        builder.AddComponentParameter(4, "Icon", "icon-alert-triangle");
        builder.AddComponentParameter(5, "IconColor", IconColor.Error);
        builder.AddComponentParameter(6, "IconSize", FeatureIconSize.Xl);
        builder.AddComponentParameter(7, "IconBackgroundCircles", false);
        builder.AddComponentParameter(8, "HeaderClass", "mb-6 mt-4");
        builder.AddComponentParameter(9, "Style", "background-color: var(--web-red-50);");
        builder.AddComponentParameter(10, "Title", Resource.Incidents);
        // The link is passed only when company incidents are enabled and a company id exists;
        // otherwise null is passed.
        builder.AddComponentParameter(11, "ActionHref", CompanyIncidentsEnabled && CompanyId.HasValue ? PageUrls.Companies.Incidents(CompanyId.Value) : null);
        // The end icon depends only on CompanyIncidentsEnabled, not on whether CompanyId has a
        // value.
        builder.AddComponentParameter(12, "ActionButtonEndIcon", CompanyIncidentsEnabled ? "icon-arrow-right" : null);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MetricCard>(14);
            content.AddComponentParameter(15, "Heading", Resource.TotalIncidents);
            content.AddComponentParameter(16, "Loading", _loading);
            content.AddComponentParameter(17, "Metric", _incidentsTotal);
            content.CloseComponent();
            content.AddMarkupContent(18, "\r\n            ");
            content.OpenComponent<MetricCard>(19);
            content.AddComponentParameter(20, "Heading", Resource.NewIncidents);
            content.AddComponentParameter(21, "Loading", _loading);
            content.AddComponentParameter(22, "Metric", _newIncidents);
            content.AddComponentParameter(23, "HighlightColor", IconColor.Error);
            // Highlighting is on only for a positive count, so zero new incidents is shown plain.
            content.AddComponentParameter(24, "Highlighted", _newIncidents > 0);
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(25, "\r\n    ");

        builder.OpenComponent<DashboardCard>(26);
        builder.AddComponentParameter(27, "Icon", "icon-alert-triangle");
        builder.AddComponentParameter(28, "IconColor", IconColor.Warning);
        builder.AddComponentParameter(29, "IconSize", FeatureIconSize.Xl);
        builder.AddComponentParameter(30, "IconBackgroundCircles", false);
        builder.AddComponentParameter(31, "HeaderClass", "mb-6 mt-4");
        builder.AddComponentParameter(32, "Style", "background-color: var(--web-warning-50);");
        builder.AddComponentParameter(33, "Title", Resource.Risks);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MetricCard>(35);
            content.AddComponentParameter(36, "Heading", Resource.UnmanagedRisks);
            content.AddComponentParameter(37, "Loading", _loading);
            content.AddComponentParameter(38, "Metric", _risksUnmanaged);
            content.CloseComponent();
            content.AddMarkupContent(39, "\r\n            ");
            content.OpenComponent<MetricCard>(40);
            content.AddComponentParameter(41, "Heading", Resource.NewReportedRisks);
            content.AddComponentParameter(42, "Loading", _loading);
            content.AddComponentParameter(43, "Metric", _risksNewReported);
            content.AddComponentParameter(44, "HighlightColor", IconColor.Warning);
            content.AddComponentParameter(45, "Highlighted", _risksNewReported > 0);
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Incidents with no property id pass through FilterCompanyIncidents; others pass only if their
    /// property id is selected. With selection {3,7}, an incident on property 7 counts and one on 9
    /// does not.
    /// </summary>
    private bool FilterIncidentsByPropertyId(IncidentDashboardDto i)
    {
        if (FilterCompanyIncidents(i))
            return true;

        return i.PropertyId.HasValue && SelectedPropertyFilterIds.Contains(i.PropertyId.Value);
    }

    /// Filter for when selecting either all properties or none, to include company incidents, if they are available
    private bool FilterCompanyIncidents(IncidentDashboardDto i) => !i.PropertyId.HasValue && CompanyIncidentsEnabled && (AllPropertiesSelected || NoPropertiesSelected);

    protected override async Task OnInitializedAsync()
    {
        // Removing before adding keeps at most one subscription of this handler.
        DashboardService.OnRefresh -= OnRefresh;
        DashboardService.OnRefresh += OnRefresh;
        await Refresh();
    }

    protected override void OnParametersSet()
    {
        // Filters are recalculated only after the first load, on every parameter update, since a
        // new selection can keep the same count.
        if (!_initialLoadDone)
            return;

        _selectedPropertiesCount = SelectedPropertyFilterIds.Count;
        RefreshFilters();
    }

    protected override async Task OnParametersSetAsync()
    {
        // If CompanyId was null at init, Refresh returned early; this retries once the id arrives
        // and keeps retrying until a load completes.
        if (!_initialLoadDone && CompanyId.HasValue)
            await Refresh();
    }

    /// <summary>
    /// InvokeAsync runs Refresh on the component's dispatcher, since the service may raise the
    /// event from elsewhere; the task is not awaited.
    /// </summary>
    private void OnRefresh(object? sender, EventArgs e) => InvokeAsync(Refresh);

    public void Dispose() => DashboardService.OnRefresh -= OnRefresh;

    private async Task Refresh()
    {
        // Without a company nothing is fetched, the counters keep their values and
        // _initialLoadDone stays false.
        if(!CompanyId.HasValue)
            return;

        Loading = true;
        try
        {
            // Both service calls receive the same start of the window, seven days before the
            // current UTC time.
            var oneWeekAgo = DateTime.UtcNow.AddDays(-7);

            // call api to display the counters
            var risks = await DashboardService.GetRiskCount(oneWeekAgo, CompanyId.Value);
            _unActionedRisksCountDtos = risks;

            var incidents = await DashboardService.GetIncidentCount(oneWeekAgo, CompanyId.Value);
            _incidentsCountDtos = incidents;

            // Counters are recomputed before the load is marked done, so the render after Loading
            // turns false shows fresh sums.
            RefreshFilters();
            _initialLoadDone = true;
        }
        finally
        {
            // Runs even when a service call throws; the exception still propagates and
            // _initialLoadDone stays false, so a later parameter set retries.
            Loading = false;
        }
    }

    private int _risksUnmanaged;

    private int _risksNewReported;

    private int _newIncidents;
    private int _incidentsTotal;

    private void RefreshFilters()
    {
        // Risk rows have no company-level case, so an empty selection gives zero risks even when
        // incidents still include company incidents. Rows for properties 1 and 2 with 3 and 4
        // unmanaged risks, and selection {2}, give 4.
        _risksUnmanaged = _unActionedRisksCountDtos.Where(i => SelectedPropertyFilterIds.Contains(i.PropertyId)).Sum(r => r.UnManagedRisks);
        _risksNewReported = _unActionedRisksCountDtos.Where(i => SelectedPropertyFilterIds.Contains(i.PropertyId)).Sum(r => r.NewReportedRisks);
        // The same predicate is applied to both incident sums, so new and total incidents always
        // cover the same set of rows.
        _newIncidents = _incidentsCountDtos.Where(FilterIncidentsByPropertyId).Sum(i => i.NewIncidents);
        _incidentsTotal = _incidentsCountDtos.Where(FilterIncidentsByPropertyId).Sum(i => i.TotalIncidents);
    }

}
