/*
 * Renders an enum value as a colored status chip that opens a MudMenu listing the enum's values.
 * The chip and each menu entry get a color class from GetStatusColor through GetStatusColorClass,
 * and show the value's localized description in upper case. Picking an entry raises
 * OnSelectedStatusChanged and closes the menu through the captured MudMenu reference. The
 * component never updates SelectedStatus itself, so the parent must pass the new value back.
 * OpenChanged keeps _isMenuOpen in step with the menu so the chevron points the right way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;
using BriroBex.Portable.Common.EnumExtensions;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

//This is used for select enum status, such as proposal and inspection status and invoice, which they need readonly
//look like readonly text field if it's readonly mode.
public class OpStatusSelect<T> : ComponentBase where T : struct, Enum
{
    [Parameter]
    public T SelectedStatus { get; set; }
    
    [Parameter]
    public EventCallback<T> OnSelectedStatusChanged { get; set; }
    
    [Parameter]
    public Func<T, StatusSelectColor> GetStatusColor { get; set; }
    
    [Parameter]
    public bool IsReadonly { get; set; }
    
    [Parameter]
    public bool IsDisabled { get; set; }
    
    [Parameter]
    public List<T> ExcludeList { get; set; } = [];
    
    /// <summary>
    /// Mirrors MudMenu's open state and is written only by OnIsOpenedChanged; it only picks the
    /// chevron icon.
    /// </summary>
    private bool _isMenuOpen;
    /// <summary>
    /// Filled by the reference capture at the end of BuildRenderTree once the menu has rendered;
    /// ChangeStatus relies on it to close the menu.
    /// </summary>
    private MudMenu _menu;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Stops clicks on the selector from bubbling to click handlers on enclosing elements.
        builder.AddEventStopPropagationAttribute(1, "onclick", true);
        builder.OpenComponent<MudMenu>(2);
        builder.AddComponentParameter(3, "TransformOrigin", Origin.TopLeft);
        builder.AddComponentParameter(4, "AnchorOrigin", Origin.BottomLeft);
        builder.AddComponentParameter(5, "PopoverClass", "mt-1 rounded-lg");
        builder.AddComponentParameter(6, "OpenChanged", EventCallback.Factory.Create<bool>(this, OnIsOpenedChanged));
        // Read-only and disabled both keep the menu from opening; read-only also hides the chevron
        // and adds the readonly class so the chip looks like plain text.
        builder.AddComponentParameter(7, "Disabled", IsReadonly || IsDisabled);
        builder.AddAttribute(8, "ActivatorContent", (RenderFragment)(activator =>
        {
            activator.OpenElement(9, "div");
            activator.AddAttribute(10, "class", "op-select-status " + (IsReadonly ? "readonly" : "") + " " + GetStatusColorClass(SelectedStatus));
            activator.AddAttribute(11, "disabled", IsDisabled);
            activator.OpenElement(12, "p");
            activator.AddAttribute(13, "class", "caption-2 font-regular");
            activator.AddContent(14, SelectedStatus.GetLocalizedDescription().ToUpperInvariant());
            activator.CloseElement();
            if (!IsReadonly)
            {
                activator.OpenElement(15, "span");
                activator.AddAttribute(16, "class", "icon-sm " + (_isMenuOpen ? "icon-chevron-up" : "icon-chevron-down"));
                activator.CloseElement();
            }
            activator.CloseElement();
        }));
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(18, "div");
            content.AddAttribute(19, "class", "d-flex flex-column gap-3 px-3 py-1");
            content.AddAttribute(20, "Style", "min-width: 113px");
            // Distinct drops enum members that share one numeric value, which Enum.GetValues would
            // otherwise list twice. The loop reuses sequence numbers 21 to 26 on each pass,
            // because Blazor keys them by position in the code, not by output order.
            foreach (var status in Enum.GetValues<T>().Distinct().Where(s => !ExcludeList.Contains(s)).ToList())
            {
                content.OpenElement(21, "button");
                content.AddAttribute(22, "class", "op-select-status " + GetStatusColorClass(status));
                content.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeStatus(status)));
                content.OpenElement(24, "p");
                content.AddAttribute(25, "class", "caption-2 font-regular");
                content.AddContent(26, status.GetLocalizedDescription().ToUpperInvariant());
                content.CloseElement();
                content.CloseElement();
            }
            content.CloseElement();
        }));
        builder.AddComponentReferenceCapture(27, value => _menu = (MudMenu)value);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void ChangeStatus(T status)
    {
        // The new value goes only to the parent; the chip keeps showing SelectedStatus until the
        // parent re-renders this component with the new value.
        OnSelectedStatusChanged.InvokeAsync(status);
        _menu.CloseMenuAsync();
    }

    private void OnIsOpenedChanged(bool isOpen)
    {
        _isMenuOpen = isOpen;
    }

    private string GetStatusColorClass(T status)
    {
        // GetStatusColor must be set, and a color outside the five mapped members throws
        // ArgumentOutOfRangeException during rendering.
        return GetStatusColor(status) switch
        {
            StatusSelectColor.Info => "info",
            StatusSelectColor.Success => "success",
            StatusSelectColor.Warning => "warning",
            StatusSelectColor.Error => "error",
            StatusSelectColor.Misc => "misc",
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
