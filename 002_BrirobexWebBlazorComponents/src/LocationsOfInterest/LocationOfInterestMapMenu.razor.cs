/*
 * Renders the map's drawing toolbar as a horizontal CommandMenu. The shape and line tool buttons
 * are always shown. Once a tool is selected or a location is being edited, a divider and a
 * continue button follow. While EditingLocationOfInterest is set, the menu also shows a color
 * palette picker, a details dropdown holding LocationOfInterestForm, and a cancel button. Clicks
 * go straight to the parent's callbacks; the only state kept here is whether the details are open
 * and whether the form validates when shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Dropdowns;
using Brirobex.WebBlazor.Components.Inputs.Pickers;
using Brirobex.WebBlazor.Components.Layouts;
using Brirobex.WebBlazor.Components.Menus;
using Brirobex.WebBlazor.Components.Models.Properties.LocationsOfInterest;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using FontColor = Brirobex.WebShared.Enums.FontColor;
using FontWeight = Brirobex.WebShared.Enums.FontWeight;

namespace Brirobex.WebBlazor.Components.LocationsOfInterest;

public class LocationOfInterestMapMenu : ComponentBase
{
    /// <summary>
    /// Assigned by the reference capture in BuildDetailsContent each time the form renders. It
    /// stays null while the details panel has never been rendered.
    /// </summary>
    private LocationOfInterestForm? _formRef;
    /// <summary>
    /// Backing field for IsDetailsOpen. Writes that should raise FormClosed must go through the
    /// property instead.
    /// </summary>
    private bool _isDetailsOpen;
    /// <summary>
    /// Passed to the form as ValidateOnOpen on every render. It becomes true only in
    /// OpenFormAndValidate and false only in ResetValidation.
    /// </summary>
    private bool _validateOnOpen;

    [Parameter] public LocationOfInterestModel? EditingLocationOfInterest { get; set; }
    [Parameter] public EventCallback OnShapeButtonClicked { get; set; }
    [Parameter] public bool ShapeButtonDisabled { get; set; }
    [Parameter] public bool ShapeButtonSelected { get; set; }
    [Parameter] public EventCallback OnLineButtonClicked { get; set; }
    [Parameter] public bool LineButtonDisabled { get; set; }
    [Parameter] public bool LineButtonSelected { get; set; }
    [Parameter] public EventCallback OnContinueButtonClicked { get; set; }
    [Parameter] public bool ContinueButtonDisabled { get; set; }
    [Parameter] public string ContinueButtonText { get; set; }
    [Parameter] public EventCallback OnCancelButtonClicked { get; set; }
    [Parameter] public EventCallback<string> ColorChanged { get; set; }
    [Parameter] public EventCallback FormClosed { get; set; }
    [Parameter] public string Style { get; set; }
    [Parameter] public bool Saving { get; set; } = false;

    /// <summary>
    /// Every assignment of false, including setting false again, raises FormClosed; opening the
    /// details does not raise it.
    /// </summary>
    private bool IsDetailsOpen
    {
        get => _isDetailsOpen;
        set
        {
            _isDetailsOpen = value;
            if (!value)
            {
                FormClosed.InvokeAsync();
            }
        }
    }

    /// <summary>
    /// Sets the validate flag before opening so the form is rendered with ValidateOnOpen already
    /// true; the whole update goes through InvokeAsync so this can be called from outside the
    /// renderer's context.
    /// </summary>
    public async Task OpenFormAndValidate()
    {
        await InvokeAsync(() =>
        {
            _validateOnOpen = true;
            IsDetailsOpen = true;
            StateHasChanged();
        });
    }

    /// <summary>
    /// Does not trigger a render, so the form receives false only on the next render of this menu.
    /// </summary>
    public void ResetValidation() => _validateOnOpen = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers continue across BuildMenuItems, BuildDetailsActivator and
        // BuildDetailsContent. Each builder call therefore keeps its own fixed number across
        // renders.
        builder.OpenComponent<CommandMenu>(0);
        builder.AddComponentParameter(1, "Orientation", Enums.Orientation.Horizontal);
        builder.AddComponentParameter(2, "Style", Style);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildMenuItems);
        builder.CloseComponent();
    }

    private void BuildMenuItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<IconCommandMenuItem>(4);
        builder.AddComponentParameter(5, "Icon", "icon-pentagon");
        builder.AddComponentParameter(6, "Text", Resource.Shape);
        builder.AddComponentParameter(7, "OnClick", OnShapeButtonClicked);
        builder.AddComponentParameter(8, "Selected", ShapeButtonSelected);
        builder.AddComponentParameter(9, "Disabled", ShapeButtonDisabled);
        // Readonly takes the same value as Selected, so the active tool is shown both selected and
        // read-only.
        builder.AddComponentParameter(10, "Readonly", ShapeButtonSelected);
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\r\n    ");
        builder.OpenComponent<IconCommandMenuItem>(12);
        builder.AddComponentParameter(13, "Icon", "icon-slash-divider");
        builder.AddComponentParameter(14, "Text", Resource.Line);
        builder.AddComponentParameter(15, "OnClick", OnLineButtonClicked);
        builder.AddComponentParameter(16, "Selected", LineButtonSelected);
        builder.AddComponentParameter(17, "Disabled", LineButtonDisabled);
        builder.AddComponentParameter(18, "Readonly", LineButtonSelected);
        builder.CloseComponent();

        // The same condition guards the continue button below. With a tool selected but no
        // location being edited, only the divider and the continue button appear after the tool
        // buttons.
        if (EditingLocationOfInterest != null || ShapeButtonSelected || LineButtonSelected)
        {
            builder.OpenComponent<CommandMenuDivider>(19);
            builder.AddComponentParameter(20, "Orientation", Enums.Orientation.Vertical);
            builder.AddComponentParameter(21, "Expand", false);
            builder.CloseComponent();
        }

        // Everything in this block reads EditingLocationOfInterest, so none of it is rendered
        // while that parameter is null.
        if (EditingLocationOfInterest != null)
        {
            builder.OpenComponent<ColorPalettePickerDropdown>(22);
            builder.AddComponentParameter(23, "Color", EditingLocationOfInterest.Color);
            builder.AddComponentParameter(24, "ColorChanged", EventCallback.Factory.Create<string>(this, ColorChanged));
            builder.AddComponentParameter(25, "Palette", LocationOfInterestColors.All);
            builder.AddComponentParameter(26, "DropdownClass", "mt-6");
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\r\n        ");
            builder.OpenComponent<Dropdown>(28);
            builder.AddComponentParameter(29, "IsOpen", IsDetailsOpen);
            // The dropdown's open and close changes go through the IsDetailsOpen setter. A close
            // from the dropdown itself, such as clicking away, therefore also raises FormClosed.
            builder.AddComponentParameter(30, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => IsDetailsOpen = value));
            builder.AddAttribute(31, "Activator", (RenderFragment)BuildDetailsActivator);
            // Sequence numbers jump from 31 to 41 because the numbers in between are used inside
            // BuildDetailsActivator.
            builder.AddAttribute(41, "Content", (RenderFragment)BuildDetailsContent);
            builder.CloseComponent();
            builder.AddMarkupContent(50, "\r\n        ");
            builder.OpenComponent<BrirobexButton>(51);
            builder.AddComponentParameter(52, "Type", Enums.ButtonType.Tertiary);
            builder.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelButtonClicked));
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(cancelBuilder => cancelBuilder.AddContent(55, Resource.Cancel)));
            builder.CloseComponent();
        }

        if (EditingLocationOfInterest != null || ShapeButtonSelected || LineButtonSelected)
        {
            builder.OpenComponent<BrirobexButton>(56);
            builder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnContinueButtonClicked));
            builder.AddComponentParameter(58, "Disabled", ContinueButtonDisabled);
            builder.AddComponentParameter(59, "Class", "mr-2");
            // While Saving is true, the continue button is shown in its loading state.
            builder.AddComponentParameter(60, "Loading", Saving);
            builder.AddAttribute(61, "ChildContent", (RenderFragment)(continueBuilder => continueBuilder.AddContent(62, ContinueButtonText)));
            builder.CloseComponent();
        }
    }

    private void BuildDetailsActivator(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DropdownActivatorButton>(32);
        builder.AddComponentParameter(33, "IsOpen", IsDetailsOpen);
        // Toggles through the setter, so a click that closes the panel raises FormClosed.
        builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create(this, () => IsDetailsOpen = !IsDetailsOpen));
        builder.AddAttribute(35, "ChildContent", (RenderFragment)(textBuilder =>
        {
            textBuilder.OpenComponent<BrirobexText>(36);
            textBuilder.AddComponentParameter(37, "Weight", FontWeight.Bold);
            textBuilder.AddComponentParameter(38, "Color", (FontColor?)FontColor.Primary);
            textBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(40, Resource.AddInfo)));
            textBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildDetailsContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LayoutFrame>(42);
        builder.AddComponentParameter(43, "Class", "mt-8");
        builder.AddComponentParameter(44, "Style", "width: 320px;");
        builder.AddAttribute(45, "ChildContent", (RenderFragment)(frameBuilder =>
        {
            frameBuilder.OpenComponent<LocationOfInterestForm>(46);
            // The form edits the same model instance whose Color the palette picker shows.
            frameBuilder.AddComponentParameter(47, "LocationOfInterest", EditingLocationOfInterest);
            frameBuilder.AddComponentParameter(48, "ValidateOnOpen", _validateOnOpen);
            frameBuilder.AddComponentReferenceCapture(49, form => _formRef = (LocationOfInterestForm)form);
            frameBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
