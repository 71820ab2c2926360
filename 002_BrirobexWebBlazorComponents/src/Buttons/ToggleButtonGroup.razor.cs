/*
 * Renders toggle buttons over Options and keeps SelectedOptions in step in single- or multi-select
 * mode, raising SelectedOptionsChanged after each click. One option can act as a please-specify
 * choice, with a companion text field bound through SpecifyInputText. On initialization the group
 * registers with a cascading form, and on dispose it unregisters, so the form can call Validate
 * and GetElementId like on any other field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebBlazor.Components.Forms;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class ToggleButtonGroup<T> : IOpFormField, IDisposable
{
    /// <summary>
    /// Set on each click and on Validate; nothing in this code resets it.
    /// </summary>
    private bool _isDirty;
    
    [Parameter] public List<T> Options { get; set; }
    [Parameter] public List<T> SelectedOptions { get; set; } = new();
    [Parameter] public EventCallback<List<T>> SelectedOptionsChanged { get; set; }
    [Parameter] public bool MultiSelectMode { get; set; }
    [Parameter] public bool HasPleaseSpecifyOption { get; set; }
    [Parameter] public T UserSpecificOption { get; set; }
    [Parameter] public string SpecifyInputText { get; set; }
    [Parameter] public EventCallback<string> SpecifyInputTextChanged { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public bool AutoFocus { get; set; }
    [Parameter] public bool Required { get; set; }
    [CascadingParameter] public IOpForm Form { get; set; }

    /// <summary>
    /// Generated once per instance, so each group returns its own id from GetElementId.
    /// </summary>
    private readonly string _fieldId = $"input-{Guid.NewGuid()}";
    
    /// <summary>
    /// False whenever the please-specify feature is off or UserSpecificOption is null, so only a
    /// configured option counts as the specify option.
    /// </summary>
    private bool IsOptionEqualToSpecifyField(T option)
        => HasPleaseSpecifyOption && UserSpecificOption is not null &&  EqualityComparer<T>.Default.Equals(UserSpecificOption, option);

    private bool IsUserSpecificOptionSelected
        => SelectedOptions.Any(s => EqualityComparer<T>.Default.Equals(s, UserSpecificOption));
    
    private MudTextField<string> _specifyInputField;
    /// <summary>
    /// Text-field errors count only while the specify option is selected. Before the field
    /// reference is set, they count as none.
    /// </summary>
    private bool SpecifyInputHasErrors
        => IsUserSpecificOptionSelected && (_specifyInputField?.HasErrors ?? false);

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        Form?.Add(this);
    }

    public void Dispose()
    {
        Form?.Remove(this);
    }
    
    private void UpdateSelectedOptions(T option)
    {
        _isDirty = true;
        // Single-select example: with [A] selected, clicking A gives [] and clicking B gives [B];
        // a new list is assigned each time.
        if (!MultiSelectMode)
        {
            // dont need multi-select, just set the SelectedOptions List to be only this option.
            SelectedOptions = !SelectedOptions.Contains(option) ? new List<T>() { option } : new List<T>();
        }
        else
        {
            // check if this option is already in the SelectedOptions, and remove if it is.
            if (SelectedOptions.Contains(option))
                SelectedOptions.Remove(option);
            else
                SelectedOptions.Add(option);
        }

        InvokeAsync(StateHasChanged);
        SelectedOptionsChanged.InvokeAsync(SelectedOptions);
    }

    private async Task SetSpecifyInputText(string value)
    {
        SpecifyInputText = value;
        await SpecifyInputTextChanged.InvokeAsync(value);
    }

    private string GetButtonClass(T option)
    {
        return new CssBuilder("toggle-button")
                .AddClass("is-selected", SelectedOptions.Contains(option))
                .Build();
    }
    
    public async Task<bool> Validate()
    {
        _isDirty = true;
        if(_specifyInputField is not null && IsUserSpecificOptionSelected)
        {
            await _specifyInputField.Validate();
            if (_specifyInputField.HasErrors)
            {
                await _specifyInputField.FocusAsync();
            }
        }
        // Required with [A] and no specify errors is valid, and Required with [] is invalid. When
        // Required is false, the result is true whatever the selection or specify errors.
        bool isValid = !Required || (SelectedOptions.Any() && (!IsUserSpecificOptionSelected || !SpecifyInputHasErrors));  
        if (!isValid)
            await InvokeAsync(StateHasChanged);
        return isValid;
    }

    //Should return a GUI visible component such as the input field which can be scrolled to when there is a validation error.
    public string GetElementId()
    {
        return _fieldId;
    }
}
