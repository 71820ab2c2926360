/*
 * Coordinates OpToggleChip children as a single-select or multi-select group bound to
 * SelectedValue or SelectedValues. It cascades an OpToggleChipGroupContext built from its Add,
 * Remove and OnChipSelected methods; chips register through it and report their clicks to it.
 * Selection is tracked both as chips (_selectedChip or _selectedChips) and as values
 * (_selectedValue or _selectedValues). SelectChip/SelectValue and UnselectChip/UnselectValue call
 * each other to keep the two in step, each returning early once its side is already in the target
 * state, which ends the recursion. Changes go out through the Changed callbacks, which are started
 * but not awaited.
 */
using Microsoft.AspNetCore.Components;

namespace Brirobex.WebBlazor.Components.Chips;

public partial class OpToggleChipGroup<T> : ComponentBase
{
    /// <summary>
    /// Every registered chip in registration order; lookups by value take the first matching chip.
    /// </summary>
    private List<OpToggleChip> _chips      = new();
    private List<OpToggleChip> _selectedChips = new();
    
    private OpToggleChipGroupContext? _context;
    private OpToggleChip? _selectedChip;
    
    private T? _selectedValue;
    private List<T> _selectedValues = new();
    
    #region Parameters

    [Parameter]
    public T? SelectedValue
    {
        get => _selectedValue;
        set
        {
            // An equal value is ignored, so a parent passing back the same value does not restart
            // selection. Example: going from "A" to null, SelectValue clears the chip for "A",
            // stores null, and finds no chip, since null never matches.
            if (EqualityComparer<T>.Default.Equals(value, _selectedValue)) return;
            SelectValue(value);

        }
    }

    [Parameter] public EventCallback<T> SelectedValueChanged { get; set; }
    
    [Parameter]
    public List<T> SelectedValues
    {
        get => _selectedValues;
        set
        {
            // The comparison is order-sensitive, so the same items in a new order pass this check,
            // but select and unselect both come out empty.
            if (value.SequenceEqual(_selectedValues)) return;
            
            var select = value.Except(_selectedValues);
            var unselect = _selectedValues.Except(value);
            
            // The caller's list is stored by reference, so later Add and Remove calls in
            // SelectValue and UnselectValue change it in place. It is assigned before the loops,
            // so with Multiselect on, the SelectValue and UnselectValue calls reached from the
            // chips already find it updated and return without raising SelectedValuesChanged.
            _selectedValues = value;
            
            foreach (var item in select)
                if (_chips.FirstOrDefault(c => ValueEquals(c.Value, item)) is { } chip)
                    SelectChip(chip);

            foreach (var item in unselect)
                if (_chips.FirstOrDefault(c => ValueEquals(c.Value, item)) is { } chip)
                    UnselectChip(chip);
        }
    }

    [Parameter] public EventCallback<List<T>> SelectedValuesChanged { get; set; }
    
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Parameter] public bool Multiselect { get; set; }
    [Parameter] public bool Toggleable { get; set; }

    [Parameter] public string? Class { get; set; }
    
    #endregion
    
    /// <summary>
    /// Example: Class "compact" gives "op-toggle-chip-group compact"; a blank Class leaves just the
    /// base class.
    /// </summary>
    private string DerivedClass => $"op-toggle-chip-group{(string.IsNullOrWhiteSpace(Class) ? "" : $" {Class}")}";

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", DerivedClass);
        __builder.AddAttribute(2, "b-qzkzvguge8");
        __builder.OpenComponent<CascadingValue<OpToggleChipGroupContext>>(3);
        // _context is assigned in OnInitializedAsync, which finishes before the first render
        // because the base method completes immediately.
        __builder.AddComponentParameter(4, "Value", _context);
        __builder.AddComponentParameter(5, "ChildContent", (RenderFragment)((__builder2) => {
            __builder2.AddContent(6, ChildContent);
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
    
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // The context wraps these three private methods, so chips can change the group only
        // through them.
        _context = new OpToggleChipGroupContext(Add, Remove, OnChipSelected);
    }

    private static bool ValueEquals(object? value1, T value2)
    {
        // A value that is not a T never matches; this includes null, and a boxed int when T is
        // long.
        if (value1 is not T t)
            return false;
        
        return EqualityComparer<T>.Default.Equals(t, value2);
    }
    
    private void Add(OpToggleChip chip)
    {
        _chips.Add(chip);
        
        // A chip is selected as it registers if it asks for default selection or its value is
        // already bound. With DefaultSelected set, this also pushes the chip's value out to the
        // parent.
        if (
            chip.DefaultSelected 
            || ValueEquals(chip.Value, SelectedValue) 
            || SelectedValues.Any(v => ValueEquals(chip.Value, v))
        )
            SelectChip(chip);
    }

    private void Remove(OpToggleChip chip)
    {
        _chips.Remove(chip);
        UnselectChip(chip);
    }
    
    private void OnChipSelected(OpToggleChip chip)
    {
        if (
            chip == _selectedChip 
            || _selectedChips.Contains(chip)
        )
        {
            // Without Toggleable or Multiselect, clicking the selected chip falls through to
            // SelectChip, which returns early, so the chip stays selected.
            if (Toggleable || Multiselect)
            {
                UnselectChip(chip);
                return;
            }
        }
        
        SelectChip(chip);
    }
    
    private void SelectChip(OpToggleChip chip)
    {
        // In multi-select mode the list is a set of chips, so adding the same chip twice is a
        // no-op.
        if (Multiselect)
        {
            if (_selectedChips.Contains(chip))
                return;
            
            _selectedChips.Add(chip);
        }
        else
        {
            if (_selectedChip == chip)
                return;
            
            // Single-select mode clears the previous chip's flag before taking the new chip.
            if (_selectedChip != null)
                _selectedChip.Selected = false;
            
            _selectedChip = chip;
        }
        
        chip.Selected = true;
        // The cast needs chip.Value to be a T and throws otherwise. In single mode, SelectValue
        // stores the value, finds this same chip, and calls SelectChip again, which returns at the
        // _selectedChip check.
        SelectValue((T)chip.Value!);
    }
    
    private void UnselectChip(OpToggleChip chip)
    {
        if (Multiselect)
        {
            if (!_selectedChips.Contains(chip))
                return;
            
            _selectedChips.Remove(chip);
        }
        else
        {
            if (_selectedChip != chip)
                return;
            
            _selectedChip = null;
        }
        
        chip.Selected = false;
        UnselectValue(chip.Value);
    }

    private void SelectValue(T value)
    {
        if (Multiselect)
        {
            if (SelectedValues.Any(v => ValueEquals(value, v)))
                return;
            
            SelectedValues.Add(value);
            _ = SelectedValuesChanged.InvokeAsync(SelectedValues);
        }
        else
        {
            if (ValueEquals(value, SelectedValue))
                return;
            
            // This is reached when the value comes from outside (the SelectedValue setter): the
            // chip for the old value is cleared before the chip for the new value is looked up.
            if (_selectedChip != null && !ValueEquals(_selectedChip.Value, value))
            {
                _selectedChip.Selected = false;
                _selectedChip = null;
            }
            
            _selectedValue = value;
            _ = SelectedValueChanged.InvokeAsync(SelectedValue);
        }

        // A value with no matching chip is still stored, and the chip is selected later by Add if
        // it registers with that value.
        var chip = _chips.FirstOrDefault(c => ValueEquals(c.Value, value));
        if (chip == null)
            return;
        
        SelectChip(chip);
    }
    
    private void UnselectValue(object? value)
    {
        if (Multiselect)
        {
            if (!SelectedValues.Any(v => ValueEquals(value, v)))
                return;
            
            SelectedValues.Remove((T)value!);
            _ = SelectedValuesChanged.InvokeAsync(SelectedValues);
        }
        else
        {
            // Only the currently bound value can be cleared; any other value returns here without
            // raising SelectedValueChanged.
            if (!ValueEquals(value, SelectedValue))
                return;
            
            // Single-select mode resets to default(T), which is null for reference types.
            _selectedValue = default;
            _ = SelectedValueChanged.InvokeAsync(SelectedValue);
        }
        
        var chip = _chips.FirstOrDefault(c => c.Value == value);
        if (chip == null)
            return;
        
        UnselectChip(chip);
    }
}
