/*
 * Wraps BrirobexSelect over a list of (spaced name, constant value) pairs built by reflection.
 * Each item shows its icon next to its name in parentheses. The parent binds SelectedIcon by value
 * string: its setter looks up the matching pair. Selection changes coming from the select land in
 * SelectedIconObject, whose setter raises SelectedIconChanged with the icon's value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Text;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Brirobex.WebBlazor.Components.Inputs.Pickers;

/// <summary>
/// Searchable, clearable select over every public field of BrirobexIcons, shown by a spaced name
/// and stored by its constant value.
/// </summary>
public class IconPicker : ComponentBase
{
    /// <summary>
    /// The getter returns null when nothing is selected. The setter ignores the current value. Any
    /// other value is matched against _icons; a value with no match becomes a null selection, which
    /// clears the select.
    /// </summary>
    [Parameter] public string SelectedIcon
    {
        get => SelectedIconObject?.Value;
        set
        {
            if (value == SelectedIcon)
                return;

            // If two fields hold the same constant, the first one in reflection order wins.
            SelectedIconObject = _icons.FirstOrDefault(i => i.Value == value);
        }
    }
    [Parameter] public EventCallback<string> SelectedIconChanged { get; set; }
    [Parameter] public string Label { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public string Hint { get; set; }
    private Icon _selectedIconObject;
    /// <summary>
    /// Record equality compares both Name and Value, so reselecting the same icon neither notifies
    /// nor loops back through SelectedIcon.
    /// </summary>
    private Icon SelectedIconObject
    {
        get => _selectedIconObject;
        set
        {
            if (value == SelectedIconObject)
                return;

            _selectedIconObject = value;
            // Raises SelectedIconChanged with null when the selection is cleared.
            SelectedIconChanged.InvokeAsync(_selectedIconObject?.Value);
        }
    }

    private record Icon(string Name, string Value);

    /// <summary>
    /// Built per instance from BrirobexIcons' fields; GetRawConstantValue only works on const
    /// fields.
    /// </summary>
    private readonly List<Icon> _icons = typeof(BrirobexIcons)
        .GetFields()
        .Select(fi => new Icon(AddSpaceBeforeCapitalsAndKeepOnlyLetters(fi.Name), fi.GetRawConstantValue()?.ToString()))
        .ToList();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<BrirobexSelect<Icon>>(0);
        // A fresh copy of the list is passed on each render.
        __builder.AddComponentParameter(1, "Items", _icons.ToList());
        __builder.AddComponentParameter(2, "ToStringFunc", (Func<Icon, string>)(i => i.Name));
        __builder.AddComponentParameter(3, "Searchable", true);
        __builder.AddComponentParameter(4, "Label", Label);
        __builder.AddComponentParameter(5, "Placeholder", Placeholder);
        __builder.AddComponentParameter(6, "Hint", Hint);
        __builder.AddComponentParameter(7, "Clearable", true);
        __builder.AddComponentParameter(8, "SelectedItem", SelectedIconObject);
        __builder.AddComponentParameter(9, "SelectedItemChanged", EventCallback.Factory.Create<Icon>(this, __value => SelectedIconObject = __value));
        // Item template: the icon drawn from its stored value, followed by the spaced name in
        // small text.
        __builder.AddAttribute(10, "ChildContent", (RenderFragment<Icon>)(context => __builder2 =>
        {
            __builder2.OpenElement(11, "div");
            __builder2.AddAttribute(12, "class", "d-flex gap-1");
            __builder2.OpenComponent<MudIcon>(13);
            __builder2.AddComponentParameter(14, "Icon", context.Value);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(15, "\r\n        ");
            __builder2.OpenComponent<BrirobexText>(16);
            __builder2.AddComponentParameter(17, "Size", Brirobex.WebShared.Enums.FontSize.Xxs);
            __builder2.AddAttribute(18, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(19, "(");
                __builder3.AddContent(20, context.Name);
                __builder3.AddContent(21, ")");
            }));
            __builder2.CloseComponent();
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Inserts a space only where a lowercase letter is followed by an uppercase one, then drops
    /// every character that is not a letter or whitespace. "ArrowLeft2" becomes "Arrow Left",
    /// "HTMLIcon" stays "HTMLIcon", and "Icon2Fa" becomes "IconFa" with no space, because the digit
    /// blocks the match before it is removed.
    /// </summary>
    private static string AddSpaceBeforeCapitalsAndKeepOnlyLetters(string value)
    {
        return new string(Regex
            .Replace(value, "([a-z])([A-Z])", "$1 $2")
            .Where(c => char.IsLetter(c) || char.IsWhiteSpace(c))
            .ToArray());
    }
}
