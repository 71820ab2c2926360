/*
 * Renders one row of a select menu as a CommandMenuItem. A multi-select row shows a checkbox, and
 * a selected single-select row shows a check icon. ShouldRender limits re-rendering to changes in
 * Selected, Focused or Disabled, which it tracks in three private copies.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Menus;

namespace Brirobex.WebBlazor.Components.Inputs.Select;

public class SelectItem : ComponentBase
{
    bool _selected = false;
    bool _focused = false;
    bool _disabled = false;

    [Parameter] public RenderFragment ChildContent { get; set; } = null!;
    [Parameter]
    public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter]
    public bool Disabled { get; set; } = false;
    [Parameter]
    public bool Focused { get; set; } = false;
    [Parameter]
    public bool Selected { get; set; } = false;
    [Parameter]
    public bool MultiSelect { get; set; } = false;

    /// <summary>
    /// Disabled rows are dimmed to 40% opacity in addition to passing Disabled to the menu item.
    /// </summary>
    private string DisabledStyle => Disabled ? "opacity: 0.4;" : "";

    [Parameter]
    public string GapClass { get; set; } = "gap-1";

    [Parameter]
    public bool JustifySpaceBetween { get; set; } = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CommandMenuItem>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
        builder.AddComponentParameter(2, "Disabled", Disabled);
        // In multi-select mode the menu stays open after a click, and the item's own Selected
        // highlight is turned off so the checkbox alone shows the state. For example, MultiSelect
        // true and Selected true gives Selected false here and a checked box.
        builder.AddComponentParameter(3, "AutoClose", !MultiSelect);
        builder.AddComponentParameter(4, "Selected", Selected && !MultiSelect);
        builder.AddComponentParameter(5, "Focused", Focused);
        builder.AddComponentParameter(6, "Style", DisabledStyle);
        builder.AddComponentParameter(7, "GapClass", GapClass);
        builder.AddComponentParameter(8, "JustifySpaceBetween", JustifySpaceBetween);
        builder.AddAttribute(9, "Content", (RenderFragment)(content =>
        {
            content.AddContent(10, ChildContent);
        }));
        builder.AddAttribute(11, "Actions", (RenderFragment)(actions =>
        {
            if (MultiSelect)
            {
                actions.OpenComponent<BrirobexCheckbox>(12);
                actions.AddComponentParameter(13, "Checked", Selected);
                actions.AddComponentParameter(14, "Disabled", Disabled);
                actions.CloseComponent();
                return;
            }
            // A single-select row that is not selected gets no action content at all.
            if (Selected)
            {
                actions.OpenElement(15, "span");
                actions.AddAttribute(16, "class", "icon-md icon-primary icon2-check");
                actions.CloseElement();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns true only when one of the three tracked flags differs from its last seen value, and
    /// then records the new values. A change in ChildContent, GapClass, OnClick or any other
    /// parameter alone does not re-render the row. Blazor does not consult this method for the
    /// first render.
    /// </summary>
    protected override bool ShouldRender()
    {
        if (_selected != Selected || _focused != Focused || _disabled != Disabled)
        {
            _selected = Selected;
            _focused = Focused;
            _disabled = Disabled;
            return true;
        }
        return false;
    }
}
