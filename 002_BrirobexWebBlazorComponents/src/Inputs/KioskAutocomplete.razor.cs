/*
 * Wraps a searchable select of users, shown by name and keyed by id, and exposes the chosen pair
 * as a two-way bindable SelectedUser. A selection in the list flows through the lambda into the
 * SelectedUser setter, which stores it and notifies the parent. Submit is handed straight to the
 * select.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using System.Collections.Generic;

namespace Brirobex.WebBlazor.Components.Inputs;

public class KioskAutocomplete : ComponentBase
{
  [Parameter]
  public List<KeyValuePair<long, string>> AvailableUsers { get; set; } = default!;
  private KeyValuePair<long, string> _selectedUser;
  [Parameter]
  public KeyValuePair<long, string> SelectedUser
  {
    get => _selectedUser;
    set
    {
      // Skips unchanged values, so the parent hears SelectedUserChanged only on a real change; two
      // pairs match when both key and name are equal. A value set by the parent also passes
      // through this setter.
      if (_selectedUser.Equals(value))
        return;
      _selectedUser = value;
      SelectedUserChanged.InvokeAsync(value);
    }
  }
  [Parameter]
  public EventCallback<KeyValuePair<long, string>> SelectedUserChanged { get; set; }
  [Parameter]
  public EventCallback Submit { get; set; }

  /// <summary>
  /// Display text for each option and for the chosen entry: the name, not the id.
  /// </summary>
  private string ToStringFunc(KeyValuePair<long, string> arg)
  {
    return arg.Value;
  }

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", "py-2");
    __builder.AddAttribute(2, "style", "max-width:650px;");
    __builder.AddAttribute(3, "b-9zfc3gr68o");
    __Blazor.Brirobex.WebBlazor.Components.Inputs.KioskAutocomplete.TypeInference.CreateBrirobexSelect_0(__builder, 4, 5, AvailableUsers, 6, true, 7, Resource.Name, 8, "icon-user-01", 9,
        new global::System.Func<global::System.Collections.Generic.KeyValuePair<long, string>, global::System.String>(ToStringFunc),
        10, Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, Submit),
        11, SelectedUser,
        12, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Collections.Generic.KeyValuePair<long, string>>((object)this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedUser = __value, SelectedUser)));
    __builder.CloseElement();
  }
}
