/*
 * Renders a BrirobexSelect over the values of an enum type T and passes this component's
 * parameters through to it unchanged. Each value is shown using GetLocalizedDescription. Two-way
 * binding works by handing the parent's SelectedItemChanged callback straight to the inner select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class BrirobexEnumSelect<T> : ComponentBase where T : struct, Enum
{
    [Parameter]
    public T SelectedItem { get; set; }

    [Parameter]
    public EventCallback<T> SelectedItemChanged { get; set; }

    [Parameter]
    public List<T> Items { get; set; } = Enum.GetValues<T>().ToList();

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Hint { get; set; }

    [Parameter]
    public bool Required { get; set; }

    [Parameter]
    public bool AppendOptionalOnNotRequired { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public string Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers 0–10 are constants so the renderer can match each parameter across
        // re-renders.
        builder.OpenComponent<BrirobexSelect<T>>(0);
        builder.AddComponentParameter(1, "SelectedItem", SelectedItem);
        // Re-creates the parent's callback with this component as receiver, so a change in the
        // inner select runs the parent's handler directly without passing through this component.
        builder.AddComponentParameter(2, "SelectedItemChanged", EventCallback.Factory.Create<T>(this, SelectedItemChanged));
        builder.AddComponentParameter(3, "Items", Items);
        builder.AddComponentParameter(4, "Label", Label);
        builder.AddComponentParameter(5, "Hint", Hint);
        // The value is cast to Enum because the display text comes from the
        // GetLocalizedDescription extension, which is called on Enum rather than on T.
        builder.AddComponentParameter(6, "ToStringFunc", new Func<T, string>(x => ((Enum)x).GetLocalizedDescription()));
        builder.AddComponentParameter(7, "Required", Required);
        builder.AddComponentParameter(8, "AppendOptionalOnNotRequired", AppendOptionalOnNotRequired);
        builder.AddComponentParameter(9, "Class", Class);
        builder.AddComponentParameter(10, "Style", Style);
        builder.CloseComponent();
    }
}
