/*
 * Renders a card of marker-management controls for an emergency plan map, and renders nothing at
 * all until the parent reports that the map has loaded. The card holds instruction text, a select
 * of location types, a delete button, and cancel/finish buttons. Button clicks go straight to the
 * parent's callbacks. The chosen type flows both ways: the select's change writes through the
 * `SelectedType` setter, which raises `SelectedTypeChanged` so a parent `@bind` stays in step.
 */
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using BriroBex.Portable.Common.EnumExtensions;
using Brirobex.WebShared.Enums;
using Brirobex.WebBlazor.Components.Inputs.Select;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Maps;

public class EmergencyPlanMapControls : ComponentBase
{
    [Parameter]
    public bool MapLoaded { get; set; }

    [Parameter]
    public EventCallback OnClearClicked { get; set; }

    [Parameter]
    public EventCallback OnCancelClicked { get; set; }

    [Parameter]
    public EventCallback OnFinishClicked { get; set; }

    /// <summary>
    /// Built once when the component is created, so the order follows the localized text of the
    /// culture current at that moment, not the enum's numeric order. `None` is left out so it can
    /// never be picked from the select.
    /// </summary>
    private readonly List<EmergencyLocationType> _sortedEmergencyLocationTypes = Enum
        .GetValues(typeof(EmergencyLocationType))
        .Cast<EmergencyLocationType>()
        .Where(t => t != EmergencyLocationType.None)
        .OrderBy(t => t.GetLocalizedDescription())
        .ToList();


    [Parameter]
    public EventCallback<EmergencyLocationType> SelectedTypeChanged { get; set; }

    /// <summary>
    /// Starts at `None`, which is not among the listed items, until the parent supplies a value.
    /// </summary>
    private EmergencyLocationType _selectedType = EmergencyLocationType.None;

    [Parameter]
    public EmergencyLocationType SelectedType
    {
        get => _selectedType;
        set
        {
            // The equality guard stops the change event from firing again when the parent passes
            // the same value back after a bind round-trip, which would otherwise loop.
            if (_selectedType != value)
            {
                _selectedType = value;
                //This is required so @bind-selectedType works
                SelectedTypeChanged.InvokeAsync(value);
            }
        }
    }

    /// <summary>
    /// Only whether this is null, empty or whitespace matters here; it decides whether the delete
    /// button is enabled.
    /// </summary>
    [Parameter]
    public string? SelectedMarkerId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Rendering stops here before the load, so the controls appear only once the parent
        // re-renders this component with `MapLoaded` set to true.
        if (!MapLoaded)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.OpenComponent<MudCard>(1);
        builder.AddComponentParameter(2, "Class", "card");
        // Passing the method as a `RenderFragment` makes `BuildCardContent` run inside the card's
        // own render. That is why its sequence numbers start again at 0.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<BrirobexText>(0);
        builder.AddComponentParameter(1, "Color", (FontColor?)FontColor.Primary);
        builder.AddComponentParameter(2, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(3, "Size", FontSize.Large);
        // These utility classes hide the heading on the smallest breakpoint and show it from the
        // small breakpoint upward.
        builder.AddComponentParameter(4, "Class", "d-none d-sm-block mb-3");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.ManageMarkers)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(6);
        builder.AddComponentParameter(7, "Color", (FontColor?)FontColor.Secondary);
        builder.AddComponentParameter(8, "Weight", FontWeight.Regular);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.SelectMarkerTypeDescription)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(10);
        builder.AddComponentParameter(11, "Color", (FontColor?)FontColor.Secondary);
        builder.AddComponentParameter(12, "Weight", FontWeight.Regular);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.EditOrDeleteMarkerDescription)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(14);
        builder.AddComponentParameter(15, "Color", (FontColor?)FontColor.Secondary);
        builder.AddComponentParameter(16, "Weight", FontWeight.Regular);
        builder.AddComponentParameter(17, "Class", "mb-4");
        builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.DragMarkerToMove)));
        builder.CloseComponent();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "d-flex align-end gap-3 mb-8");

        // The select shows each item through `GetLocalizedDescription`, matching the sort order.
        // Its change callback assigns through the property setter, so the parent is notified as
        // well as the local field being updated.
        builder.OpenComponent<BrirobexSelect<EmergencyLocationType>>(21);
        builder.AddComponentParameter(22, "Label", Resource.SelectMarkerType);
        builder.AddComponentParameter(23, "Items", _sortedEmergencyLocationTypes);
        builder.AddComponentParameter(24, "ToStringFunc", new Func<EmergencyLocationType, string>(t => t.GetLocalizedDescription()));
        builder.AddComponentParameter(25, "SelectedItem", SelectedType);
        builder.AddComponentParameter(26, "SelectedItemChanged",
            EventCallback.Factory.Create<EmergencyLocationType>(this, value => SelectedType = value));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexIconButton>(27);
        builder.AddComponentParameter(28, "Type", ButtonType.SecondaryDestructiveBorderless);
        builder.AddComponentParameter(29, "Size", ButtonSize.Md);
        // The parent's clear callback is forwarded unchanged as the button's click handler.
        builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create(this, OnClearClicked));
        // The button is disabled whenever no marker id is selected, for example when the id is
        // null or "  ".
        builder.AddComponentParameter(31, "Disabled", string.IsNullOrWhiteSpace(SelectedMarkerId));
        builder.AddComponentParameter(32, "Icon", "icon-trash-01");
        builder.AddComponentParameter(33, "Class", "text-center mb-1");
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "d-flex gap-4");

        builder.OpenComponent<BrirobexButton>(36);
        builder.AddComponentParameter(37, "Type", ButtonType.Secondary);
        builder.AddComponentParameter(38, "Size", ButtonSize.Sm);
        // The typed factory overload wraps the parameterless parent callback in the mouse-event
        // callback type the button expects; the event arguments are not passed on.
        builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClicked));
        builder.AddAttribute(40, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Cancel)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexButton>(41);
        builder.AddComponentParameter(42, "Type", ButtonType.Primary);
        builder.AddComponentParameter(43, "Size", ButtonSize.Sm);
        builder.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnFinishClicked));
        builder.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(0, Resource.Finish)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
