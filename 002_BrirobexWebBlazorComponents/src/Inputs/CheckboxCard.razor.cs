/*
 * Renders a bordered card that pairs a checkbox with a bold label and a lighter helper line, for
 * use as a bound checkbox input. The checked state is not held here. Checked is passed down to the
 * checkbox, and any toggle goes straight out through CheckedChanged, so the parent must bind both
 * for the card to reflect clicks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Inputs;

public class CheckboxCard : ComponentBase
{
  /// <summary>
  /// Builds an outer div styled by BoxClass. It holds the checkbox first, then a padded column with
  /// Label above HelperText; a null Label or HelperText renders as empty text.
  /// </summary>
  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", BoxClass);
    __builder.AddAttribute(2, "b-xbbanp5cx8");
    __builder.OpenComponent<BrirobexCheckbox>(3);
    __builder.AddComponentParameter(4, "Checked", (object?)Checked);
    __builder.AddComponentParameter(5, "CheckedChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object)this, CheckedChanged));
    __builder.AddComponentParameter(6, "Class", "pa-2");
    __builder.AddComponentParameter(7, "Size", (object?)Brirobex.WebBlazor.Components.Enums.CheckboxSize.Md);
    __builder.CloseComponent();
    __builder.AddMarkupContent(8, "\r\n    ");
    __builder.OpenElement(9, "div");
    __builder.AddAttribute(10, "class", "py-2");
    __builder.AddAttribute(11, "b-xbbanp5cx8");
    __builder.OpenComponent<BrirobexText>(12);
    __builder.AddComponentParameter(13, "Size", (object?)FontSize.Body);
    __builder.AddComponentParameter(14, "Color", (object?)FontColor.Neutral90);
    __builder.AddComponentParameter(15, "Weight", (object?)FontWeight.Semibold);
    __builder.AddAttribute(16, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
    {
      __builder2.AddContent(17, Label);
    }));
    __builder.CloseComponent();
    __builder.AddMarkupContent(18, "\r\n        ");
    __builder.OpenComponent<BrirobexText>(19);
    __builder.AddComponentParameter(20, "Size", (object?)FontSize.Body);
    __builder.AddComponentParameter(21, "Color", (object?)FontColor.Neutral80);
    __builder.AddAttribute(22, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
    {
      __builder2.AddContent(23, HelperText);
    }));
    __builder.CloseComponent();
    __builder.CloseElement();
    __builder.CloseElement();
  }

  [Parameter]
  public string? Label { get; set; }
  [Parameter]
  public string? HelperText { get; set; }
  [Parameter]
  public bool Checked { get; set; }
  /// <summary>
  /// Receives the new value when the checkbox is toggled; Checked itself is not changed here.
  /// </summary>
  [Parameter]
  public EventCallback<bool> CheckedChanged { get; set; }
  /// <summary>
  /// Extra CSS classes appended after the fixed box class.
  /// </summary>
  [Parameter]
  public string? Class { get; set; }
  /// <summary>
  /// Always starts with box: a null Class yields "box " and "shadow" yields "box shadow".
  /// </summary>
  private string BoxClass => "box " + Class;
}
