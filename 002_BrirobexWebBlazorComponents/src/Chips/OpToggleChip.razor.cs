/*
 * Holds the toggle chip's parameters and its selection behaviour. Inside an OpToggleChipGroup, the
 * cascaded context registers the chip on initialization and removes it on disposal, and clicks are
 * handed to the group. A chip without a group instead reports the flipped Selected value through
 * SelectedChanged and relies on the parent to pass Selected back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.Chips;

public partial class OpToggleChip : ComponentBase, IDisposable
{
    #region Parameters

    // Chip Parameters

    [Parameter] public string? Text { get; set; }
    [Parameter] public string? Icon { get; set; }
    [Parameter] public OpChipSize Size { get; set; } = OpChipSize.Md;

    // Toggle Chip Parameters

    [Parameter] public OpToggleChipVariant Variant { get; set; }

    [Parameter] public bool Selected { get; set; }
    [Parameter] public EventCallback<bool> SelectedChanged { get; set; }

    [Parameter] public bool Disabled { get; set; }

    /// <summary>
    /// Compared against the group's type parameter; a value that is not of that type, or is null,
    /// never matches a bound group value.
    /// </summary>
    [Parameter] public object? Value { get; set; }
    /// <summary>
    /// Read by the group when the chip registers, selecting it even if no bound value matches.
    /// </summary>
    [Parameter] public bool DefaultSelected { get; set; }

    [Parameter] public string? Class { get; set; }

    [CascadingParameter] public OpToggleChipGroupContext? ChipGroupContext { get; set; }

    #endregion

    private string DerivedClass
    {
        get
        {
            string variantClass = Variant.CssClass();
            string selectedClass = Selected ? " is-active" : "";
            string classClass = string.IsNullOrWhiteSpace(Class) ? "" : " " + Class;

            // Example: Selected true and Class "wide" give "op-toggle-chip " + the variant's CSS
            // class + " is-active wide"; a blank Class adds nothing.
            return $"op-toggle-chip {variantClass}{selectedClass}{classClass}";
        }
    }

    public void Dispose()
    {
        // Unregistering also unselects the chip in the group, which can clear the group's bound
        // value.
        ChipGroupContext?.Remove(this);
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Registration happens after base initialization, and the group may set Selected on this
        // chip at that moment.
        ChipGroupContext?.Add(this);
    }

    private async Task OnButtonClick()
    {
        if (ChipGroupContext != null)
        {
            // In a group, Selected is changed only by the group, and SelectedChanged is not
            // raised.
            ChipGroupContext.OnChipSelected(this);
            return;
        }

        await SelectedChanged.InvokeAsync(!Selected);
    }
}
