/*
 * Renders a dropdown select whose trigger holds a zero-width, read-only text input that takes
 * focus and keyboard input, next to a display of the selected item and a chevron. Opening the
 * CommandMenuDropdown, by click or by focus, seeds _focusedItem through InitFocused. Arrow keys
 * then move _focusedItem through Items, and Enter or a click commits an item via SelectItem.
 * SelectItem goes through the SelectedItem setter, which drops equal values, refreshes the input
 * text and raises SelectedItemChanged, and then closes the dropdown. Items are shown through
 * SelectedItemView or ListItemView first, then ChildContent, then ItemToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Dropdowns;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class SimpleSelect<T> : ComponentBase
{
    //following 2 parameters are needed for binding value
    [Parameter]
    public T SelectedItem
    {
        get => _selectedItem;
        set
        {
            // Equality uses EqualityComparer<T>.Default, so a reference type without its own
            // Equals counts as unchanged only when it is the same instance. A changed value,
            // including one set by the parent, also updates the input text and raises
            // SelectedItemChanged.
            if (ItemEquals(_selectedItem, value))
                return;
                
            _selectedItem = value;
            _inputValue = ItemToString(_selectedItem);
            SelectedItemChanged.InvokeAsync(_selectedItem);
        }
    }
    
    [Parameter] 
    public EventCallback<T> SelectedItemChanged { get; set; }
    
    [Parameter] 
    public string Placeholder { get; set; }

    [Parameter]
    public List<T> Items { get; set; } = [];

    [Parameter]
    public Func<T, string> ToStringFunc { get; set; }
    
    /// <summary>
    /// Random for each instance, so several selects on one page get distinct input ids.
    /// </summary>
    private readonly string _fieldId = $"input-{Guid.NewGuid()}";

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public RenderFragment<T> ChildContent { get; set; }
    
    [Parameter]
    public RenderFragment<T> SelectedItemView { get; set; }
    
    [Parameter]
    public RenderFragment<T> ListItemView { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    public string DisabledClass => Disabled ? "disabled" : "";

    private T _selectedItem;
    /// <summary>
    /// The item highlighted for keyboard navigation; it can differ from SelectedItem until Enter
    /// commits it.
    /// </summary>
    private T _focusedItem;
    private string _inputValue;
    /// <summary>
    /// Rendered as the input's keydown preventDefault flag, so the value OnKeyDown sets takes
    /// effect from the next render on.
    /// </summary>
    private bool _keypressPreventDefault;

    private bool _dropdownOpen;
    private ElementReference _htmlInputRef;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Class + " " + DisabledClass);
        builder.AddAttribute(2, "style", Style);
        builder.OpenComponent<CommandMenuDropdown>(3);
        builder.AddComponentParameter(4, "AnchorOrigin", Origin.BottomLeft);
        builder.AddComponentParameter(5, "OverflowBehavior", (OverflowBehavior)3);
        builder.AddComponentParameter(6, "IsOpen", _dropdownOpen);
        builder.AddComponentParameter(7, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => _dropdownOpen = value));
        builder.AddAttribute(8, "Activator", (RenderFragment)(activator =>
        {
            activator.OpenElement(9, "div");
            activator.AddAttribute(10, "class", "simple-select");
            // Clicking anywhere on the trigger opens the dropdown and moves focus into the hidden
            // input, so the key handler receives arrow, Enter, Escape and Tab.
            activator.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDropdownAndFocus));
            activator.OpenElement(12, "input");
            activator.AddAttribute(13, "id", _fieldId);
            activator.AddAttribute(14, "type", "text");
            activator.AddAttribute(15, "value", _inputValue);
            activator.AddAttribute(16, "class", "html-input");
            // Focus that arrives without a click, such as by Tab, also opens the dropdown. On the
            // click path, OpenDropdown returns early here because the dropdown is already open, so
            // focus is not seeded twice.
            activator.AddAttribute(17, "onfocusin", new Func<Task>(OpenDropdown));
            activator.AddAttribute(18, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            activator.AddEventPreventDefaultAttribute(19, "onkeydown", _keypressPreventDefault);
            // Read-only keeps typed characters out of the input while it still receives key
            // events.
            activator.AddAttribute(20, "readonly", true);
            activator.AddAttribute(21, "style", "width: 0;");
            activator.AddElementReferenceCapture(22, value => _htmlInputRef = value);
            activator.CloseElement();
            activator.OpenElement(23, "div");
            activator.AddAttribute(24, "class", "d-flex align-center gap-2");
            if (SelectedItemView == null && ChildContent == null)
            {
                activator.OpenElement(25, "span");
                activator.AddAttribute(26, "class", "select-value-display");
                activator.AddContent(27, ItemToString(SelectedItem));
                activator.CloseElement();
            }
            else
            {
                // SelectedItemView takes priority, and ChildContent is the fallback for both the
                // trigger and the list.
                activator.AddContent(28, SelectedItemView == null ? ChildContent(SelectedItem) : SelectedItemView(SelectedItem));
            }
            activator.OpenComponent<MudIcon>(29);
            activator.AddComponentParameter(30, "Class", "select-icon " + (_dropdownOpen ? "is-open" : string.Empty));
            activator.AddComponentParameter(31, "Icon", "icon-chevron-down");
            activator.AddComponentParameter(32, "Size", Size.Small);
            activator.CloseComponent();
            activator.CloseElement();
            activator.CloseElement();
        }));
        builder.AddAttribute(33, "MenuItems", (RenderFragment)(menuItems =>
        {
            foreach (var item in Items)
            {
                menuItems.OpenComponent<SelectItem>(34);
                menuItems.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectItem(item)));
                menuItems.AddComponentParameter(36, "Selected", ItemEquals(SelectedItem, item));
                // The focus mark shows only while the focused item differs from the selected one,
                // so the selected item is never marked both ways. For example, when the dropdown
                // opens with the selected item in the list, no entry is marked focused until an
                // arrow key moves away from it.
                menuItems.AddComponentParameter(37, "Focused", !ItemEquals(SelectedItem, _focusedItem) && ItemEquals(_focusedItem, item));
                menuItems.AddAttribute(38, "ChildContent", (RenderFragment)(itemContent =>
                {
                    if (ListItemView == null && ChildContent == null)
                    {
                        itemContent.AddContent(39, ItemToString(item));
                        return;
                    }

                    itemContent.AddContent(40, ListItemView == null ? ChildContent(item) : ListItemView(item));
                }));
                menuItems.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private async Task OpenDropdownAndFocus()
    {
        await OpenDropdown();
        await _htmlInputRef.FocusAsync();
    }

    private async Task OpenDropdown()
    {
        if (_dropdownOpen)
            return;
        
        _dropdownOpen = true;
        InitFocused(Items);
        // Re-renders so the open state and the seeded focus show at once.
        await InvokeAsync(StateHasChanged);
    }

    private void CloseDropdown()
    {
        if (!_dropdownOpen)
            return;
        
        // Only clears the flag; the re-render comes from the event that called this method.
        _dropdownOpen = false;
    }

    private void SelectItem(T item)
    {
        SelectedItem = item;
        CloseDropdown();
    }

    private void InitFocused(IReadOnlyCollection<T> items)
    {
        // Starts on SelectedItem when it is among the items, otherwise on the first item, or on
        // default(T) when Items is empty.
        _focusedItem = SelectedItem != null && items.Any(i => ItemEquals(SelectedItem, i))
            ? SelectedItem
            : items.FirstOrDefault();
    }

    private string ItemToString(T item)
    {
        // A null item shows nothing, and without a ToStringFunc the item's own ToString is used.
        if (item == null)
            return null;
        
        if (ToStringFunc != null)
            return ToStringFunc(item);

        return item.ToString();
    }

    private static bool ItemEquals(T first, T second)
    {
        return EqualityComparer<T>.Default.Equals(first, second);
    }

    private void OnKeyDown(KeyboardEventArgs e)
    {
        // Reset on every key, so only arrow keys and a committed Enter suppress the browser's
        // default handling.
        _keypressPreventDefault = false;
        switch (e.Code)
        {
            // Down stops at the last item: with 3 items and focus on index 2, Min(2, 3) keeps
            // index 2.
            case "ArrowDown" when Items.Count > 0:
                // When the focused item is not in Items, IndexOf gives -1, so Down lands on index
                // 0 and Up on index 0 too; with no items the arrow keys do nothing.
                _focusedItem = Items[Math.Min(Items.Count - 1, 
                    Items.IndexOf(_focusedItem) + 1)];
                
                _keypressPreventDefault = true;
                break;
            case "ArrowUp" when Items.Count > 0:
                // Up from the first item stays there because Max clamps the index at 0; for
                // example, index 1 goes to 0, and 0 stays 0.
                _focusedItem = Items[Math.Max(0, Items.IndexOf(_focusedItem)-1)];
                _keypressPreventDefault = true;
                break;
            case "Enter":
                if (_focusedItem != null)
                {
                    // Commits the highlighted item and closes the dropdown; SelectedItemChanged is
                    // raised only if the item differs from the current selection.
                    SelectItem(_focusedItem);
                    _keypressPreventDefault = true;
                }
                break;
            case "Escape":
            // Escape and Tab only close the dropdown and leave preventDefault off, so Tab still
            // moves focus to the next field.
            case "Tab":
                CloseDropdown();
                break;
        }

        // Re-renders so the new highlight and the preventDefault flag reach the page.
        InvokeAsync(StateHasChanged);
    }
}
