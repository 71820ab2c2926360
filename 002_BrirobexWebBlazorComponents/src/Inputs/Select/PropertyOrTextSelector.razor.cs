/*
 * Lets the user either pick a property from a search or type a free-text address, and reports the
 * choice as a PropertyOrText through ValueChanged. Rendering switches between a loading skeleton,
 * the search select and the text field. _showFreeTextField picks between the last two, and the two
 * small buttons flip it. PropertySelected and TextEntered both go through the Value setter, which
 * drops unchanged values and otherwise raises ValueChanged. OnParametersSet forces the text view
 * whenever the stored value carries text, so a saved free-text address reopens as text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Models.Properties;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Portable.Dtos.Properties;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

//This is use for select property or free text
// show property if there is a property address, show free text field if the text is not empty
public class PropertyOrTextSelector : ComponentBase
{
    [Parameter]
    public string Class { get; set; }
    
    [Parameter]
    public bool Loading { get; set; }
    
    [Parameter]
    public EventCallback<PropertyOrText> ValueChanged { get; set; }
    
    private PropertyOrText _value = new();

    [Parameter]
    public PropertyOrText Value
    {
        get => _value;
        set
        {
            // Skips the update when Property (compared with ==) and Text both match, so a value
            // echoed back by the parent's binding does not raise ValueChanged again.
            if (value != null && _value.Property == value.Property && _value.Text == value.Text)
                return;

            // A null value gets through the check and is stored as an empty value, so later reads
            // of _value.Text stay safe.
            _value = value ?? new PropertyOrText();
            // Also raised for values the parent supplies, not only for user input, whenever they
            // differ from the stored value.
            ValueChanged.InvokeAsync(_value);
        }
    }

    [Parameter]
    public string SelectorLabel { get; set; } = Resource.SearchForTheProperty;
    
    [Parameter]
    public string TextLabel { get; set; } = Resource.EnterAddress;
    
    /// <summary>
    /// Passed only to the free-text field; search queries are not limited by it.
    /// </summary>
    [Parameter]
    public int MaxLength { get; set; } = 255;
    
    [Parameter]
    public bool IncludeTimeZone { get; set; }
    
    [Parameter]
    public Func<string, int, bool, Task<List<PropertyTextDto>>> SearchFunc { get; set; }

    [Parameter]
    public string OnFocusElementId { get; set; }
    
    [Inject]
    private IPropertyService PropertyService { get; set; }

    /// <summary>
    /// False shows the property search and true shows the free-text field; it is set by the two
    /// buttons and by OnParametersSet.
    /// </summary>
    private bool _showFreeTextField;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Class);
        // While Loading is set, only the skeleton renders and neither input exists, so no user
        // edit can reach Value.
        if (Loading)
        {
            builder.OpenComponent<MudSkeleton>(2);
            builder.AddComponentParameter(3, "SkeletonType", SkeletonType.Rectangle);
            builder.AddComponentParameter(4, "Animation", Animation.Wave);
            builder.AddComponentParameter(5, "Height", "56px");
            builder.CloseComponent();
        }
        else if (_showFreeTextField)
        {
            builder.OpenComponent<MudTextField<string>>(6);
            builder.AddComponentParameter(7, "Placeholder", TextLabel);
            builder.AddComponentParameter(8, "Value", _value.Text);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, TextEntered));
            builder.AddComponentParameter(10, "Variant", Variant.Outlined);
            builder.AddComponentParameter(11, "Immediate", true);
            builder.AddComponentParameter(12, "Margin", Margin.Dense);
            builder.AddComponentParameter(13, "MaxLength", MaxLength);
            builder.CloseComponent();
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "d-flex justify-end");
            builder.OpenComponent<MudButton>(16);
            builder.AddComponentParameter(17, "Color", Color.Primary);
            builder.AddComponentParameter(18, "Size", Size.Small);
            // Going back to the search keeps _value.Text; if that text is non-blank, the next
            // OnParametersSet switches the view back to the text field.
            builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _showFreeTextField = false));
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(content => content.AddContent(21, Resource.SearchForTheProperty)));
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<BrirobexSelect<PropertyTextDto>>(22);
            builder.AddComponentParameter(23, "Placeholder", SelectorLabel);
            builder.AddComponentParameter(24, "SelectedItem", _value.Property);
            // Both the list entries and the chosen entry are shown by the property's Name.
            builder.AddComponentParameter(25, "ToStringFunc", new Func<PropertyTextDto, string>(p => p.Name));
            builder.AddComponentParameter(26, "SelectedItemChanged", EventCallback.Factory.Create<PropertyTextDto>(this, PropertySelected));
            builder.AddComponentParameter(27, "GetServerData", new Func<string, Task<List<PropertyTextDto>>>(Search));
            builder.AddComponentParameter(28, "Searchable", true);
            builder.AddComponentParameter(29, "OnFocusElementId", OnFocusElementId);
            builder.CloseComponent();
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "d-flex justify-end");
            builder.OpenElement(32, "span");
            builder.AddAttribute(33, "class", "cant-find-text");
            builder.AddContent(34, Resource.CantFindTheProperty);
            builder.CloseElement();
            builder.OpenComponent<MudButton>(35);
            builder.AddComponentParameter(36, "Color", Color.Primary);
            builder.AddComponentParameter(37, "Size", Size.Small);
            builder.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _showFreeTextField = true));
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(content => content.AddContent(40, TextLabel)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenComponent<MudLink>(41);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Blank or whitespace-only text leaves the current view alone, so a value holding only a
        // property keeps the search view.
        if (string.IsNullOrWhiteSpace(_value.Text))
            return;

        _showFreeTextField = true;
        // Text wins over a property: the property is cleared on the stored object itself, without
        // raising ValueChanged.
        _value.Property = null;
    }

    private void PropertySelected(PropertyTextDto dto)
    {
        // Each pick builds a fresh PropertyOrText, so the setter compares the new property against
        // the old one.
        Value = new PropertyOrText(dto);
    }

    private void TextEntered(string text)
    {
        // Runs on every keystroke because the text field is Immediate, so ValueChanged fires as
        // the user types.
        Value = new PropertyOrText(text);
    }

    private async Task<List<PropertyTextDto>> Search(string searchText)
    {
        // A SearchFunc supplied by the caller replaces the injected PropertyService entirely; both
        // receive the same text, a limit of 8 and IncludeTimeZone.
        if (SearchFunc != null)
            return await SearchFunc(searchText, 8, IncludeTimeZone);

        return await PropertyService.GetPropertiesForSearchQuery(searchText, 8, IncludeTimeZone);
    }
}
