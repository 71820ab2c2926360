/*
 * Renders a MudPagination control for the table found in the cascading TableContext, and renders
 * nothing while there is no table or no filtered rows. On initialization it marks the context as
 * having a pager and subscribes to the context's pager-change event, so the table can make the
 * pager re-render. A page click moves the table to that page and then raises CurrentPageChanged.
 * MudPagination counts pages from 1 and the table counts from 0, so the code converts in both
 * directions.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Tables;

public partial class BrirobexTablePager : ComponentBase
{
    [CascadingParameter]
    public TableContext Context { get; set; }

    /// <summary>
    /// Stays null until a TableContext cascades in, and every member below checks for this.
    /// </summary>
    public MudTableBase Table => Context?.Table;

    [Parameter]
    public bool PagerDisabled { get; set; }

    [Parameter]
    public bool PaginationStyleSecondary { get; set; }

    [Parameter]
    public EventCallback<int> CurrentPageChanged { get; set; }

    public string PaginationClass => PaginationStyleSecondary ? "pagination-secondary" : "";

    private int? TotalItemCount => Table?.GetFilteredItemsCount();

    /// <summary>
    /// Ceiling division using integer math: 25 items at 10 rows per page gives (24 / 10) + 1 = 3
    /// pages, and 20 items gives 19 / 10 + 1 = 2. A null table makes the lifted result null.
    /// </summary>
    private int? PageCount => (TotalItemCount - 1) / Table?.RowsPerPage + 1;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A null count fails the "> 0" comparison, so an empty filter result or a missing count
        // also hides the pager.
        if (Table == null || !(TotalItemCount > 0) || !PageCount.HasValue)
        {
            return;
        }

        builder.OpenComponent<MudPagination>(0);
        builder.AddComponentParameter(1, "Class", "gap-0 " + PaginationClass);
        builder.AddComponentParameter(2, "DropShadow", false);
        builder.AddComponentParameter(3, "Disabled", Table.Loading || PagerDisabled);
        builder.AddComponentParameter(4, "Size", PaginationStyleSecondary ? Size.Small : Size.Large);
        builder.AddComponentParameter(5, "Count", PageCount.Value);
        // Shifts the table's zero-based page to the one-based Selected value, so table page 0
        // shows as 1.
        builder.AddComponentParameter(6, "Selected", Table.CurrentPage + 1);
        builder.AddComponentParameter(7, "SelectedChanged", EventCallback.Factory.Create<int>(this, OnSelectionChanged));
        builder.AddComponentParameter(8, "Rectangular", true);
        builder.AddComponentParameter(9, "BeforeIcon", PaginationStyleSecondary ? "icon-chevron-left" : "icon-arrow-left");
        builder.AddComponentParameter(10, "NextIcon", PaginationStyleSecondary ? "icon-chevron-right" : "icon-arrow-right");
        builder.AddComponentParameter(11, "Color", Color.Default);
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        if (Context != null)
        {
            Context.HasPager = true;
            // Lets the table's context trigger a re-render here when paging state changes outside
            // this component.
            Context.PagerStateHasChanged += StateHasChanged;
        }        
    }

    private async Task OnSelectionChanged(int page)
    {
        if (Table == null)
        {
            return;
        }

        // Returns early on a click of the page already shown, so it neither navigates nor raises
        // the callback.
        if (Table.CurrentPage + 1 == page)
        {
            return;
        }

        Table.NavigateTo(page - 1);

        // Raised only after the table has navigated, and it passes the zero-based index.
        await CurrentPageChanged.InvokeAsync(page - 1);
    }
}
