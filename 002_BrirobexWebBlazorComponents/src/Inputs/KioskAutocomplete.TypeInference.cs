/*
 * Opens a BrirobexSelect<T> for KioskAutocomplete. T is inferred from the items, the ToStringFunc,
 * the selected item and its change callback, so all four must agree on one type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.Brirobex.WebBlazor.Components.Inputs.KioskAutocomplete;

/// <summary>
/// Opens the generic select that KioskAutocomplete renders, its type taken from the items.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// Arguments come as pairs of sequence number and value, and seq numbers the component frame
    /// that CloseComponent ends after the eight parameters.
    /// </summary>
    public static void CreateBrirobexSelect_0<T>(RenderTreeBuilder __builder, int seq,
        int __seq0, List<T> __arg0, int __seq1, bool __arg1, int __seq2, string __arg2, int __seq3, string __arg3,
        int __seq4, Func<T, string> __arg4, int __seq5, EventCallback __arg5, int __seq6, T __arg6,
        int __seq7, EventCallback<T> __arg7)
    {
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Inputs.Select.BrirobexSelect<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Items", __arg0);
        __builder.AddComponentParameter(__seq1, "Searchable", __arg1);
        __builder.AddComponentParameter(__seq2, "Label", __arg2);
        __builder.AddComponentParameter(__seq3, "Icon", __arg3);
        __builder.AddComponentParameter(__seq4, "ToStringFunc", __arg4);
        // Submit is an untyped callback, unlike SelectedItemChanged, which carries the chosen
        // item.
        __builder.AddComponentParameter(__seq5, "Submit", __arg5);
        __builder.AddComponentParameter(__seq6, "SelectedItem", __arg6);
        __builder.AddComponentParameter(__seq7, "SelectedItemChanged", __arg7);
        __builder.CloseComponent();
    }
}
