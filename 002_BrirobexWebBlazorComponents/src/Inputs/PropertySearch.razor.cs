/*
 * Provides a server-backed property picker. The select calls GetPropertiesForSearch with the typed
 * text, shows each returned property as a name above an address, and shows only the name once a
 * property is chosen. The selected property is owned by the parent: it comes in as
 * SelectedProperty and goes back through SelectedPropertyChanged without being stored here.
 * Required is forwarded to the select and also turns off clearing, so a required picker cannot be
 * emptied through the clear control.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Extensions;
using Brirobex.WebBlazor.Components.Inputs.Select;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Services;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;
using Portable.Dtos.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.Inputs;

public class PropertySearch : ComponentBase
{
  [Inject] private IPropertyService PropertyService { get; set; } = default!;

  [Parameter] public PropertyTextDto? SelectedProperty { get; set; }
  [Parameter] public EventCallback<PropertyTextDto> SelectedPropertyChanged { get; set; }
  [Parameter] public bool Disabled { get; set; }
  [Parameter] public bool Required { get; set; }
  [Parameter] public bool NoSelectedInputWrap { get; set; }
  [Parameter] public string? Style { get; set; }
  [Parameter] public string? Hint { get; set; }

  /// <summary>
  /// Upper bound on results per query, so each search asks the service for at most ten properties.
  /// </summary>
  private const int MaxItems = 10;

  /// <summary>
  /// Passes the raw search text and MaxItems to the service and returns its list as is.
  /// </summary>
  private async Task<List<PropertyTextDto>> GetPropertiesForSearch(string searchText)
      => await PropertyService.GetPropertiesForSearchQuery(searchText, MaxItems, false);

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenComponent<BrirobexSelect<PropertyTextDto>>(0);
    __builder.AddComponentParameter(1, "SelectedItem", (object?)SelectedProperty);
    __builder.AddComponentParameter(2, "SelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PropertyTextDto>((object)this, SelectedPropertyChanged));
    __builder.AddComponentParameter(3, "Placeholder", (object?)Resource.Property);
    __builder.AddComponentParameter(4, "Disabled", (object?)Disabled);
    __builder.AddComponentParameter(5, "Required", (object?)Required);
    __builder.AddComponentParameter(6, "Searchable", (object?)true);
    // The select uses this delegate to fetch its options from the service instead of from a fixed
    // list.
    __builder.AddComponentParameter(7, "GetServerData", (global::System.Delegate)GetPropertiesForSearch);
    __builder.AddComponentParameter(8, "NoSelectedInputWrap", (object?)NoSelectedInputWrap);
    // Clearing is offered only for optional pickers; with Required true the user can change the
    // choice but not remove it.
    __builder.AddComponentParameter(9, "Clearable", (object?)!Required);
    __builder.AddComponentParameter(10, "Style", (object?)Style);
    __builder.AddComponentParameter(11, "Hint", (object?)Hint);
    __builder.AddAttribute(12, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<PropertyTextDto>)((_) => (__builder2) =>
    {
        var _context = _;
        // The option equal to the current selection is drawn purple and all others neutral. This
        // relies on PropertyTextDto's Equals, so a different instance counts as selected only if
        // its Equals says so.
        var color = _context.Equals(SelectedProperty) ? FontColor.Purple1 : FontColor.Neutral90;
        __builder2.OpenElement(13, "div");
        __builder2.OpenComponent<BrirobexText>(14);
        __builder2.AddComponentParameter(15, "Size", (object?)FontSize.Body);
        __builder2.AddComponentParameter(16, "Color", (object?)color);
        __builder2.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
            __builder3.AddContent(18, _context.Name);
        }
        ));
        __builder2.CloseComponent();
        __builder2.AddMarkupContent(19, "\r\n            ");
        // The address is shown in caption size under the name, in the same color.
        __builder2.OpenComponent<BrirobexText>(20);
        __builder2.AddComponentParameter(21, "Size", (object?)FontSize.Caption);
        __builder2.AddComponentParameter(22, "Color", (object?)color);
        __builder2.AddAttribute(23, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
            __builder3.AddContent(24, _context.Address);
        }
        ));
        __builder2.CloseComponent();
        __builder2.CloseElement();
    }
));
    // Shown in the input for the chosen property: the name only, always in neutral color, without
    // the address line.
    __builder.AddAttribute(25, "InputTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<PropertyTextDto>)((_) => (__builder2) =>
    {
        var _context = _;
        __builder2.OpenComponent<BrirobexText>(26);
        __builder2.AddComponentParameter(27, "Size", (object?)FontSize.Body);
        __builder2.AddComponentParameter(28, "Color", (object?)FontColor.Neutral90);
        __builder2.AddAttribute(29, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
            __builder3.AddContent(30, _context.Name);
        }
        ));
        __builder2.CloseComponent();
    }
));
    __builder.CloseComponent();
  }
}
