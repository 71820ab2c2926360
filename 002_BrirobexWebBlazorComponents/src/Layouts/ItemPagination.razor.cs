/*
 * Shows a list one page at a time. OnInitializedAsync works out the page count from Items and
 * MaxItemsPerPage, then loads page 1. LoadPage copies that page's slice into _itemsToDisplay and
 * asks for a re-render. The render places each item of the slice in a MudGrid cell with the Xs to
 * Lg breakpoints and fills it through ChildContent. The MudPagination below the grid calls
 * LoadPage whenever the selected page changes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Layouts
{
    public class ItemPagination<T> : ComponentBase
    {
        /// <summary>
        /// Set once in OnInitializedAsync. Both MudPagination's Count and LoadPage's last-page test
        /// use it.
        /// </summary>
        private int _numberOfPages;
        /// <summary>
        /// Holds the current page's items. It is null until OnInitializedAsync's LoadPage(1) has
        /// run.
        /// </summary>
        private List<T>? _itemsToDisplay;

        [Parameter]
        public List<T> Items { get; set; }
        [Parameter] 
        public int MaxItemsPerPage { get; set; } = 6;
        [Parameter] 
        public int Spacing { get; set; } = 2;
        [Parameter] 
        public int Xs { get; set; } = 12;
        [Parameter] 
        public int Sm { get; set; } = 6;
        [Parameter] 
        public int Md { get; set; } = 6; 
        [Parameter] 
        public int Lg { get; set; } = 6;
        [Parameter]
        public RenderFragment<T> ChildContent { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Decimal division keeps the remainder so the ceiling can round it up. For example, 13
            // items at 6 per page gives 2.1667, which becomes 3 pages. An empty list gives 0
            // pages.
            _numberOfPages = Convert.ToInt32(Math.Ceiling(((decimal) Items.Count / (decimal) MaxItemsPerPage)));
            await LoadPage(1);
        }

        private async Task LoadPage(int pageNum)
        {
            // Pages are 1-based, so page 3 at 6 per page starts at index 12.
            int start = (pageNum * MaxItemsPerPage) - MaxItemsPerPage;
            // The last page takes whatever remains: with 13 items, page 3 gets 13 - 12 = 1 item.
            // With zero pages, page 1 counts as the last page and gets 0 items, so GetRange
            // returns an empty list.
            int count = (pageNum >= _numberOfPages) ? Items.Count - start : MaxItemsPerPage;
            _itemsToDisplay = Items.GetRange(start, count);
            // Goes through InvokeAsync because this also runs from the pagination callback, then
            // re-renders with the new slice.
            await InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-10");
            builder.AddAttribute(2, "style", "align-items: center");
            builder.OpenComponent<MudGrid>(3);
            builder.AddComponentParameter(4, "Spacing", Spacing);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                foreach (var item in _itemsToDisplay)
                {
                    gridBuilder.OpenComponent<MudItem>(6);
                    gridBuilder.AddComponentParameter(7, "xs", Xs);
                    gridBuilder.AddComponentParameter(8, "sm", Sm);
                    gridBuilder.AddComponentParameter(9, "md", Md);
                    gridBuilder.AddComponentParameter(10, "lg", Lg);
                    // ChildContent is called once per item, so the caller's template decides what
                    // each grid cell shows.
                    gridBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(12, ChildContent(item))));
                    gridBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\r\n    ");
            builder.OpenComponent<MudPagination>(14);
            builder.AddComponentParameter(15, "Count", _numberOfPages);
            // MudPagination reports the selected page number, and LoadPage uses it as its 1-based
            // pageNum.
            builder.AddComponentParameter(16, "SelectedChanged", EventCallback.Factory.Create<int>(this, LoadPage));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
