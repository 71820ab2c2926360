/*
 * Wraps Dropdown and turns TransformOrigin into a pair of origins, so the menu's top corner is
 * pinned to the activator's bottom corner on the same side. TopRight gives TopRight and
 * BottomRight; any other value gives TopLeft and BottomLeft. The open state runs both ways:
 * Dropdown reports a change to OnIsOpenChanged, which stores it and passes it to IsOpenChanged, so
 * a parent using @bind-IsOpen stays in step.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Dropdowns;

/// <summary>
/// A Dropdown opened under its activator and aligned to the activator's right or left edge.
/// </summary>
public class SimpleDropdown : ComponentBase
{
    [Parameter]
    public RenderFragment Activator { get; set; } = null!;

    [Parameter]
    public RenderFragment? Content { get; set; }

    [Parameter]
    public DropdownTransformOrigin TransformOrigin { get; set; }

    [Parameter]
    public bool IsOpen { get; set; }

    [Parameter]
    public EventCallback<bool> IsOpenChanged { get; set; }

    /// <summary>
    /// Only TopRight aligns right; every other member of the enum falls to the left pair.
    /// </summary>
    private bool AlignRight => TransformOrigin == DropdownTransformOrigin.TopRight;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Dropdown>(0);
        builder.AddComponentParameter(1, "Activator", Activator);
        builder.AddComponentParameter(2, "Content", Content);
        builder.AddComponentParameter(3, "TransformOrigin", AlignRight ? Origin.TopRight : Origin.TopLeft);
        builder.AddComponentParameter(4, "AnchorOrigin", AlignRight ? Origin.BottomRight : Origin.BottomLeft);
        builder.AddComponentParameter(5, "IsOpen", IsOpen);
        // The change is routed through this component so IsOpen is updated before the parent's
        // callback runs.
        builder.AddComponentParameter(6, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, OnIsOpenChanged));
        builder.CloseComponent();
    }

    private async Task OnIsOpenChanged(bool isOpen)
    {
        // Stored first, so a render of this component passes the new state down even when no
        // parent binds to it.
        IsOpen = isOpen;
        await IsOpenChanged.InvokeAsync(isOpen);
    }
}
