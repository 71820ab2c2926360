/*
 * Generic table component built on MudBlazor's MudTable that collects display, paging, selection
 * and row-edit parameters and builds its CSS class list from them. When GetServerData is supplied,
 * GetTableData turns MudBlazor's page and sort state into a skip/take request and maps the
 * returned batch into TableData. _tableRef is read without a null check, so ReloadServerData,
 * ReloadCurrentPageData and TotalItemCount assume the MudTable has already rendered.
 * InitialCurrentPage, when given, seeds _currentPage during initialisation.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Primitives;
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Interfaces;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Tables;

public partial class StandardTable<T> : ComponentBase
{
    [Parameter] public List<T>? Items { get; set; }
    [Parameter] public bool Loading { get; set; }

    // Render
    [Parameter] public RenderFragment? ToolBarActions { get; set; }
    [Parameter] public RenderFragment? HeaderContent { get; set; }
    [Parameter] public RenderFragment<T>? RowEditingTemplate { get; set; }
    [Parameter] public RenderFragment<T>? RowTemplate { get; set; }
    [Parameter] public RenderFragment<T>? ChildRowContent { get; set; }
    [Parameter] public RenderFragment? FilterEmptyStateContent { get; set; }
    [Parameter] public bool IsServerSideFilterActive { get; set; }
    [Parameter] public RenderFragment? DataEmptyStateContent { get; set; }
    
    [Parameter] public EventCallback<TableRowClickEventArgs<T>> OnRowClick { get; set; }
    [Parameter] public EventCallback<HashSet<T>> OnSelectedItemsChanged { get; set; }
    [Parameter] public Action<object> RowEditPreview { get; set; }
    
    [Parameter] public string CommitEditTooltip { get; set; }
    [Parameter] public Action<object> RowEditCancel { get; set; }
    [Parameter] public Action<object> RowEditCommit { get; set; }
    [Parameter] public bool CanCancelEdit { get; set; }
    [Parameter] public int Elevation { get; set; }
    [Parameter] public string Heading { get; set; }
    [Parameter] public string HeaderClass { get; set; }
    
    // General
    [Parameter] public string Style { get; set; }
    [Parameter] public string TableClass { get; set; }
    [Parameter] public string TableStyle { get; set; }
    [Parameter] public string SubHeading { get; set; }
    [Parameter] public bool ShowTotalRows { get; set; }
    [Parameter] public bool AllowUnsorted { get; set; }
    /// <summary>
    /// Rows per page, also used as both the take size and the skip multiplier for server requests.
    /// </summary>
    [Parameter] public int PageSize { get; set; } = 10;
    [Parameter] public bool IsMultiSelectionEnabled { get; set; }
    [Parameter] public bool Hover { get; set; }
    [Parameter] public bool IsFirstColumnIconButton { get; set; }
    
    // MudBlazor specific - Can be used to locally filter the data before its presented to the user. 
    [Parameter] public Func<T, bool> FilterFunc { get; set; }
    
    // Render
    [Parameter] public string RowClass { get; set; }
    [Parameter] public Func<T, int, string> RowClassFunc { get; set; }
    [Parameter] public GetBatch? GetServerData { get; set; }
    
    [Parameter] public bool ScrollTable { get; set; }
    [Parameter] public bool FirstColumnFixed { get; set; }
    [Parameter] public bool PagerDisabled { get; set; }
    [Parameter] public bool IsTableBorderVisible { get; set; }
    [Parameter] public bool ShowRowsPerPage { get; set; }
    [Parameter] public List<int> RowsPerPageOptions { get; set; }
    [Parameter] public bool PaginationStyleSecondary { get; set; }
    
    [Parameter] public bool IsStriped { get; set; }

    /// <summary>
    /// Optional starting page, copied into _currentPage once during initialisation.
    /// </summary>
    [Parameter] public int? InitialCurrentPage { get; set; }

    private MudTable<T> _tableRef;
    private int _currentPage;

    /// <summary>
    /// Starts from the caller's table class plus the first-column and clickable-row classes, then
    /// appends each flag's class only when its condition holds; for example ScrollTable set with an
    /// empty Heading adds "h100 no-header".
    /// </summary>
    private string DerivedTableClass => new CssBuilder($"{TableClass} {FirstColClass} {RowClickClass}")
        .AddClass("h100", ScrollTable)
        .AddClass("table-border", IsTableBorderVisible)
        .AddClass("is-first-col-fixed", FirstColumnFixed)
        .AddClass("table-striped", IsStriped)
        .AddClass("no-header", string.IsNullOrWhiteSpace(Heading))
        .Build();

    /// <summary>
    /// Either flag on its own is enough to add the icon-button first-column class.
    /// </summary>
    private string FirstColClass =>
        (IsFirstColumnIconButton || IsMultiSelectionEnabled)
            ? "first-col-icon-btn"
            : "";

    /// <summary>
    /// Rows are marked clickable only when a handler is actually bound to OnRowClick.
    /// </summary>
    private string RowClickClass => OnRowClick.HasDelegate
        ? "is-clickable"
        : "";

    /// <summary>
    /// Counts rows after MudTable's filtering rather than using Items.Count.
    /// </summary>
    private int TotalItemCount => _tableRef.GetFilteredItemsCount();

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Without InitialCurrentPage the field keeps its default of 0.
        if (InitialCurrentPage.HasValue)
        {
            _currentPage = InitialCurrentPage.Value;
        }
    }

    /// <summary>
    /// Returns to the first page: on page 0 the data is reloaded directly; on any other page it
    /// only navigates to page 0 and issues no explicit reload here.
    /// </summary>
    public async Task ReloadServerData()
    {
        if (_tableRef.CurrentPage == 0)
        {
            await ReloadCurrentPageData();
        }
        else
        {
            _tableRef.NavigateTo(0);
        }
    }

    /// <summary>
    /// Refetches the server data for the current page without changing the page.
    /// </summary>
    public async Task ReloadCurrentPageData()
    {
        await _tableRef.ReloadServerData();
    }

    private async Task<TableData<T>> GetTableData(TableState tableState, CancellationToken cancellationToken)
    {
        // Pages are zero-based, so with PageSize 10, page 2 gives skip 20 and take 10.
        var skip = tableState.Page * PageSize;
        // The null-forgiving operator means this path expects GetServerData to be set whenever the
        // table requests server data.
        var batch = await GetServerData!(skip, PageSize, tableState.SortDirection, tableState.SortLabel);

        return new TableData<T>
        {
            Items = batch.Items,
            TotalItems = batch.Total
        };
    }

    /// <summary>
    /// Server paging contract: the callee receives the number of rows to skip, the page size, and
    /// MudBlazor's sort direction and label, and returns a batch whose Items fill the page and
    /// whose Total becomes the table's total item count.
    /// </summary>
    public delegate Task<IBatch<T>> GetBatch(
        int skip,
        int take,
        SortDirection sortDirection,
        string sortLabel
    );
}
