/*
 * Renders a searchable, clearable multi-select of properties inside a div styled by SelectorStyle.
 * While Loading is set, a 56px skeleton replaces it. Available items come from Properties, and the
 * current selection is held as a HashSet. The inner select receives the selection as a fresh list
 * and reports changes as a list. Each reported change goes through the SelectedProperties setter,
 * which deduplicates it, stores it, and notifies the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Portable.Dtos.Properties;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class MultiplePropertySelector : ComponentBase
{
    /// <summary>
    /// Starts as an empty set, so SequenceEqual and ToList work before the parent supplies a
    /// selection.
    /// </summary>
    IEnumerable<PropertyTextDto> _selectedProperties = new HashSet<PropertyTextDto>();

    List<PropertyTextDto> _properties = new();

    [Parameter]
    public bool Loading { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool ShowSelectAll { get; set; } = true;

    [Parameter]
    public string SelectorStyle { get; set; }

    [Parameter]
    public List<PropertyTextDto> Properties
    {
        get => _properties;
        set
        {
            // SequenceEqual compares element by element, in order. An equal sequence keeps the
            // existing list instance.
            if (value.SequenceEqual(_properties))
                return;

            _properties = value;
        }
    }

    [Parameter]
    public IEnumerable<PropertyTextDto> SelectedProperties
    {
        get => _selectedProperties;
        set
        {
            if (value.SequenceEqual(_selectedProperties))
                return;

            // ToHashSet removes duplicates by the element type's equality. For example, [a, a, b]
            // is stored as {a, b}.
            _selectedProperties = value.ToHashSet();
            // The parent receives the stored set, not the sequence that was passed in.
            SelectedPropertiesChanged.InvokeAsync(_selectedProperties);
        }
    }

    [Parameter]
    public EventCallback<IEnumerable<PropertyTextDto>> SelectedPropertiesChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", SelectorStyle);
        if (Loading)
        {
            builder.OpenComponent<MudSkeleton>(2);
            builder.AddComponentParameter(3, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(4, "Animation", Animation.Wave);
            builder.AddComponentParameter(5, "Height", "56px");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<BrirobexSelect<PropertyTextDto>>(6);
            builder.AddComponentParameter(7, "Label", Resource.PropertiesOneOrMore);
            builder.AddComponentParameter(8, "Placeholder", Resource.SelectProperties);
            builder.AddComponentParameter(9, "Items", _properties);
            // A new list is built on each render, so the inner select never holds a reference to
            // the stored set.
            builder.AddComponentParameter(10, "SelectedItems", SelectedProperties.ToList());
            // The handler assigns through the property, so deduplication, the equality check and
            // the parent notification all run on user changes.
            builder.AddComponentParameter(11, "SelectedItemsChanged",
                EventCallback.Factory.Create<List<PropertyTextDto>>(this, (List<PropertyTextDto> items) => { SelectedProperties = items; }));
            builder.AddComponentParameter(12, "MultiSelect", true);
            builder.AddComponentParameter(13, "Clearable", true);
            builder.AddComponentParameter(14, "SelectAllText", Resource.SelectAll);
            builder.AddComponentParameter(15, "ShowSelectAll", ShowSelectAll);
            // Each property is shown by its Name.
            builder.AddComponentParameter(16, "ToStringFunc", new Func<PropertyTextDto, string>(dto => dto.Name));
            builder.AddComponentParameter(17, "Searchable", true);
            // An empty Properties list disables the select even when Disabled is false.
            builder.AddComponentParameter(18, "Disabled", !Properties.Any() || Disabled);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Joins values with a comma and space. For example, ["A", "B"] becomes "A, B".
    /// </summary>
    string GetMultiSelectionText(List<string> selectedValues) => string.Join(", ", selectedValues);
}
