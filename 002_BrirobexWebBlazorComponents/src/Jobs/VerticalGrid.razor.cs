/*
 * Lays items out in fixed 300 px columns of about ten height units each, and sizes the grid from
 * the items' total height.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Models.Jobs;
using System.Collections.Generic;
using System.Linq;

namespace Brirobex.WebBlazor.Components.Jobs;

public partial class VerticalGrid<T> : ComponentBase where T : IVerticalGridItem
{
    [Parameter] public List<T> Items { get; set; }
    [Parameter] public RenderFragment<T> ItemTemplate { get; set; }
    [Parameter] public RenderFragment PreContent { get; set; }

    private const int NumColumnItems = 10;
    private const int ColumnWidthPx = 300;

    /// <summary>
    /// Integer division plus one: multipliers summing to 25 give 25/10+1 = 3 columns and 900 px,
    /// and null Items give 2.
    /// </summary>
    private int MaxColumns => (Items?.Sum(i => i.HeightMultiplier) / NumColumnItems ?? 1) + 1;
    private int MaxWidth => MaxColumns * ColumnWidthPx;
}
