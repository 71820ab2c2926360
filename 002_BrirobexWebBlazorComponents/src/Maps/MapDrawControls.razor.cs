/*
 * Declares the parameters of a Blazor map drawing component: the parent passes in flags for pin
 * and boundary state, loading and disabled controls, plus callbacks that handle add pin, remove
 * pin, draw boundary, clear, cancel and save clicks.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Enums;

namespace Brirobex.WebBlazor.Components.Maps;

public partial class MapDrawControls : ComponentBase
{
    [Parameter] public bool IsPlacingPin { get; set; }

    [Parameter] public bool IsPinSelected { get; set; }

    [Parameter] public bool IsDrawingBoundary { get; set; }

    [Parameter] public bool DrawBoundaryDisabled { get; set; }

    [Parameter] public bool AddPinDisabled { get; set; }

    [Parameter] public bool Loading { get; set; }

    [Parameter] public bool ShowSaveAndCancelControls { get; set; }

    [Parameter] public EventCallback OnAddPinClicked { get; set; }

    [Parameter] public EventCallback OnRemovePinClicked { get; set; }

    [Parameter] public EventCallback OnDrawBoundaryClicked { get; set; }

    [Parameter] public EventCallback OnClearClicked { get; set; }

    [Parameter] public EventCallback OnCancelClicked { get; set; }

    [Parameter] public EventCallback OnSaveClicked { get; set; }

    /// <summary>
    /// These two flags start as true, so they stay true unless the parent passes false.
    /// </summary>
    [Parameter] public bool ShowDrawPinControl { get; set; } = true;

    [Parameter] public bool ShowDrawBoundaryControl { get; set; } = true;
}
