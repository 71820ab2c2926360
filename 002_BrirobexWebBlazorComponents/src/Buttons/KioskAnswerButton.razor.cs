/*
 * Renders one answer of a yes/no choice for two-way binding: each button shows itself selected
 * when the shared SelectedOption equals its own Option.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Buttons;

public partial class KioskAnswerButton
{
    [Parameter]
    public YesOrNoOption SelectedOption { get; set; }
    
    [Parameter]
    public EventCallback<YesOrNoOption> SelectedOptionChanged { get; set; }
    
    [Parameter]
    public YesOrNoOption Option { get; set; }
    
    [Parameter]
    public string Icon { get; set; }
    
    private string SelectedClass => SelectedOption == Option ? "is-selected" : string.Empty;
    
    private FontColor SelectedTextColor => SelectedOption == Option ? FontColor.InvertedText : FontColor.Emerald800;
    
    /// <summary>
    /// This only raises the event. The highlight moves once the parent passes the new value back in
    /// SelectedOption.
    /// </summary>
    private void UpdateSelectedOption() => SelectedOptionChanged.InvokeAsync(Option);
}
