/*
 * Renders one contact entry as a name field beside a phone input, adding a contact-type field and
 * remove buttons when it is used as a custom contact. All values live in the parent: each field
 * gets its current value as a parameter and reports edits through the matching Changed callback,
 * so nothing is stored here. Optional relaxes the required marks and switches the name validator,
 * while IsCustomContact adds the type field, two remove buttons and the justify-space-between
 * layout class. The inputs share one fixed width.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Inputs;

public class ContactField : ComponentBase
{
  /// <summary>
  /// Shared by the contact-type, name and phone inputs so they line up at the same width.
  /// </summary>
  private const string FieldWidthStyle = "width: 287px;";

  /// <summary>
  /// When true, neither name nor phone is marked required, and the name check switches to the
  /// optional validator.
  /// </summary>
  [Parameter]
  public bool Optional { get; set; }

  [Parameter]
  public string? CountryCode { get; set; }
  [Parameter]
  public EventCallback<string> CountryCodeChanged { get; set; }
  [Parameter]
  public string? PhoneNumber { get; set; }
  [Parameter]
  public EventCallback<string> PhoneNumberChanged { get; set; }

  #region CustomContact
  [Parameter]
  public bool IsCustomContact { get; set; }
  [Parameter]
  public string? ContactType { get; set; }
  [Parameter]
  public string? ContainerStyle { get; set; }
  [Parameter]
  public string? Name { get; set; }
  [Parameter]
  public EventCallback<string> NameChanged { get; set; }
  [Parameter]
  public EventCallback<string> ContactTypeChanged { get; set; }
  /// <summary>
  /// Invoked by either remove button; those buttons are rendered only when IsCustomContact is true.
  /// </summary>
  [Parameter]
  public EventCallback RemoveFunc { get; set; }
  #endregion

  protected override void BuildRenderTree(RenderTreeBuilder __builder)
  {
    __builder.OpenElement(0, "div");
    __builder.AddAttribute(1, "class", "d-flex");
    __builder.AddAttribute(2, "b-te19hdwyqb");
    __builder.OpenElement(3, "div");
    __builder.AddAttribute(4, "class", DerivedContainerClass);
    __builder.AddAttribute(5, "style", DerivedContainerStyle);
    __builder.AddAttribute(6, "b-te19hdwyqb");
    // The contact-type field appears only for custom contacts and is checked by the name validator
    // with a limit of 100 characters.
    if (IsCustomContact)
    {
      __builder.OpenElement(7, "div");
      __builder.AddAttribute(8, "class", "contact-type");
      __builder.AddAttribute(9, "b-te19hdwyqb");
      __Blazor.Brirobex.WebBlazor.Components.Inputs.ContactField.TypeInference.CreateBrirobexInput_0(__builder, 10, 11, Resource.TypeOfContact, 12, true, 13, ContactType, 14, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>((object)this, ContactTypeChanged), 15, CommonValidators.NameWithMaxLengthValidator(100), 16, true, 17, FieldWidthStyle);
      __builder.CloseElement();
    }
    __builder.OpenElement(18, "div");
    __builder.AddAttribute(19, "class", "name-phone mb-4");
    __builder.AddAttribute(20, "b-te19hdwyqb");
    // The name field is marked required unless Optional is set, and it validates through
    // NameValidation.
    __Blazor.Brirobex.WebBlazor.Components.Inputs.ContactField.TypeInference.CreateBrirobexInput_1(__builder, 21, 22, Resource.NameHeader, 23, Name, 24, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>((object)this, NameChanged), 25, NameValidation, 26, true, 27, !Optional, 28, FieldWidthStyle);
    __builder.AddMarkupContent(29, "\r\n            ");
    __builder.OpenComponent<PhoneInput>(30);
    __builder.AddComponentParameter(31, "Prefix", (object?)CountryCode);
    __builder.AddComponentParameter(32, "PrefixChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>((object)this, CountryCodeChanged));
    __builder.AddComponentParameter(33, "Number", (object?)PhoneNumber);
    __builder.AddComponentParameter(34, "NumberChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>((object)this, PhoneNumberChanged));
    __builder.AddComponentParameter(35, "Label", (object?)Resource.Phone);
    __builder.AddComponentParameter(36, "Immediate", (object?)true);
    __builder.AddComponentParameter(37, "Style", FieldWidthStyle);
    __builder.AddComponentParameter(38, "Required", (object?)!Optional);
    __builder.CloseComponent();
    // Custom contacts get two remove buttons, one inside the name-phone row and one after the
    // container. Both call RemoveFunc and differ only in class and position in the tree.
    if (IsCustomContact)
    {
      __builder.OpenComponent<BrirobexIconButton>(39);
      __builder.AddComponentParameter(40, "Icon", "icon-x-close");
      __builder.AddComponentParameter(41, "Type", (object?)Brirobex.WebBlazor.Components.Enums.ButtonType.SecondaryDestructiveBorderless);
      __builder.AddComponentParameter(42, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, RemoveFunc));
      __builder.AddComponentParameter(43, "Class", "remove-button-one");
      __builder.CloseComponent();
    }
    __builder.CloseElement();
    __builder.CloseElement();
    if (IsCustomContact)
    {
      __builder.OpenComponent<BrirobexIconButton>(44);
      __builder.AddComponentParameter(45, "Icon", "icon-x-close");
      __builder.AddComponentParameter(46, "Type", (object?)Brirobex.WebBlazor.Components.Enums.ButtonType.SecondaryDestructiveBorderless);
      __builder.AddComponentParameter(47, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, RemoveFunc));
      __builder.AddComponentParameter(48, "Class", "remove-button-two");
      __builder.CloseComponent();
    }
    __builder.CloseElement();
  }

  /// <summary>
  /// Both branches cap the name at 100 characters; Optional picks the variant named for optional
  /// values.
  /// </summary>
  private Func<string, string?> NameValidation => Optional ? CommonValidators.OptionalNameWithMaxLengthValidator(100) : CommonValidators.NameWithMaxLengthValidator(100);

  /// <summary>
  /// For the rendering of the custom contacts, we need a wrapper around the contact fields to put remove buttons outside the contact fields div
  /// </summary>
  private string DerivedContainerClass
  {
    get
    {
      // With IsCustomContact true the result is "container justify-space-between"; otherwise it is
      // just "container".
      var builder = new CssBuilder("container");
      builder = builder.AddClass("justify-space-between", IsCustomContact);
      return builder.Build();
    }
  }

  /// <summary>
  /// Joins the caller's style with the width style. A ContainerStyle of "gap: 8px;" gives "gap:
  /// 8px; ", because ContainerWidthStyle returns an empty string, and a null ContainerStyle leaves
  /// just the space.
  /// </summary>
  private string DerivedContainerStyle => ContainerStyle + " " + ContainerWidthStyle;

  private string ContainerWidthStyle => string.Empty;

}
