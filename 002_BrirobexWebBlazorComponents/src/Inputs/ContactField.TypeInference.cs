/*
 * Two helpers open a BrirobexInput<T> for ContactField with the same seven parameters. They differ
 * only in the order the parameters are set. T is inferred from the Value and ValueChanged
 * arguments, so the caller never names the input's type. Each argument comes with its own sequence
 * number from the caller, and seq numbers the component frame itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.Brirobex.WebBlazor.Components.Inputs.ContactField;

/// <summary>
/// Opens the generic inputs that ContactField renders, their type taken from the bound value.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// Sets Required second, right after Label.
    /// </summary>
    public static void CreateBrirobexInput_0<T>(RenderTreeBuilder __builder, int seq,
        int __seq0, string __arg0, int __seq1, bool __arg1, int __seq2, T __arg2, int __seq3, EventCallback<T> __arg3,
        int __seq4, object __arg4, int __seq5, bool __arg5, int __seq6, string __arg6)
    {
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Inputs.BrirobexInput<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Required", __arg1);
        __builder.AddComponentParameter(__seq2, "Value", __arg2);
        __builder.AddComponentParameter(__seq3, "ValueChanged", __arg3);
        // Validation is taken as object, so this helper passes on whatever validation value it is
        // given without looking at its type.
        __builder.AddComponentParameter(__seq4, "Validation", __arg4);
        __builder.AddComponentParameter(__seq5, "Immediate", __arg5);
        __builder.AddComponentParameter(__seq6, "Style", __arg6);
        __builder.CloseComponent();
    }

    /// <summary>
    /// Same seven parameters as the first helper, but Required is set after Immediate.
    /// </summary>
    public static void CreateBrirobexInput_1<T>(RenderTreeBuilder __builder, int seq,
        int __seq0, string __arg0, int __seq1, T __arg1, int __seq2, EventCallback<T> __arg2, int __seq3, object __arg3,
        int __seq4, bool __arg4, int __seq5, bool __arg5, int __seq6, string __arg6)
    {
        __builder.OpenComponent<global::Brirobex.WebBlazor.Components.Inputs.BrirobexInput<T>>(seq);
        __builder.AddComponentParameter(__seq0, "Label", __arg0);
        __builder.AddComponentParameter(__seq1, "Value", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
        __builder.AddComponentParameter(__seq3, "Validation", __arg3);
        __builder.AddComponentParameter(__seq4, "Immediate", __arg4);
        __builder.AddComponentParameter(__seq5, "Required", __arg5);
        __builder.AddComponentParameter(__seq6, "Style", __arg6);
        __builder.CloseComponent();
    }
}
