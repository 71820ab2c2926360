/*
 * Opens a StandardTable<T> for TeamLocatorDashboard, with T inferred from the items list and the
 * two row templates, so all three must use one row type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.Brirobex.WebBlazor.Components.Teams.TeamLocatorDashboard;

/// <summary>
/// Opens the generic table that TeamLocatorDashboard renders, its row type taken from the items.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// Arguments come as pairs of sequence number and value, set in this order, and seq numbers the
    /// component frame itself.
    /// </summary>
    public static void CreateStandardTable_0<T>(RenderTreeBuilder __builder, int seq,
        int __seq0, List<T> __arg0, int __seq1, bool __arg1, int __seq2, RenderFragment __arg2,
        int __seq3, RenderFragment __arg3, int __seq4, RenderFragment<T> __arg4, int __seq5, RenderFragment<T> __arg5)
    {
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Tables.StandardTable<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Items", __arg0);
        __builder.AddComponentParameter(__seq1, "Hover", __arg1);
        __builder.AddComponentParameter(__seq2, "DataEmptyStateContent", __arg2);
        __builder.AddComponentParameter(__seq3, "HeaderContent", __arg3);
        // RowTemplate and ChildRowContent each take a row item, while the empty-state and header
        // fragments take none.
        __builder.AddComponentParameter(__seq4, "RowTemplate", __arg4);
        __builder.AddComponentParameter(__seq5, "ChildRowContent", __arg5);
        __builder.CloseComponent();
    }
}
