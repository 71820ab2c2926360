/*
 * Builds the kiosk page that asks for a mobile phone number. The KioskTemplate body holds a
 * heading, a phone input inside a MudForm and a terms link; the footer holds the back button,
 * another terms link and the Next button. Prefix and number are not stored here: edits are
 * forwarded to the parent through the Changed callbacks and come back as parameters. Both the Next
 * button and Enter in the form lead to ValidateAndSubmit, which raises Submit only when the number
 * passes the phone validator. OnInitializedAsync prepares the blur helper and then completes
 * _loaded, which the Enter path waits on.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebBlazor.Components.InteropWrappers;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Templates;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebBlazor.Components.Inputs;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class CheckInViaPhone: ComponentBase
{
	[Parameter]
	public long PropertyId { get; set; }
	
	[Parameter]
	public string? AuthCode { get; set; }
	
	[Parameter]
	public int? SecondsBeforeRedirect { get; set; }

	[Parameter]
	public EventCallback Submit { get; set; }

	[Parameter]
	public RenderFragment? BackButton { get; set; }
	
	[Parameter]
	public string? SelectedPhonePrefix { get; set; }
	
	[Parameter]
	public EventCallback<string> SelectedPhonePrefixChanged { get; set; }

	[Parameter]
	public string? InputNumber { get; set; }

	[Parameter]
	public EventCallback<string> InputNumberChanged { get; set; }
	
	[Parameter]
	public bool IsNextPageLoading { get; set; }
	
	[Inject]
	private IJSRuntime Js { get; set; } = null!;
	
	private BlurElementWrapper BlurElement { get; set; } = null!;
	
	/// <summary>
	/// Completed once BlurElement is initialized, so a key press that arrives earlier waits instead
	/// of using an uninitialized wrapper.
	/// </summary>
	private TaskCompletionSource _loaded = new ();

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<KioskTemplate>(0);
		builder.AddAttribute(1, "PropertyId", PropertyId);
		builder.AddAttribute(2, "AuthCode", AuthCode);
		builder.AddAttribute(3, "KioskSecondsBeforeAutoRedirect", SecondsBeforeRedirect);
		builder.AddAttribute(4, "FooterCenterGrow", true);
		builder.AddAttribute(5, "Body", new RenderFragment(RenderBody));
		// The back button is whatever fragment the parent supplies; a null fragment renders
		// nothing there.
		builder.AddAttribute(6, "FooterLeft", new RenderFragment(footer => footer.AddContent(0, BackButton)));
		builder.AddAttribute(7, "FooterCenter", new RenderFragment(RenderFooterCenter));
		builder.AddAttribute(8, "FooterRight", new RenderFragment(RenderFooterRight));
		builder.CloseComponent();
	}

	private void RenderBody(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-flex flex-column h100");
		builder.OpenComponent<BrirobexText>(2);
		builder.AddAttribute(3, "Size", FontSize.TextLg);
		builder.AddAttribute(4, "Responsive", true);
		builder.AddAttribute(5, "Weight", FontWeight.Medium);
		builder.AddAttribute(6, "FontWeightOnDesktop", FontWeight.Bold);
		builder.AddAttribute(7, "Class", "mt-4 mt-sm-9");
		builder.AddAttribute(8, "ChildContent", new RenderFragment(content => content.AddContent(0, Resource.WhatIsYourMobilePhoneNumber)));
		builder.CloseComponent();
		builder.OpenComponent<MudForm>(9);
		builder.AddAttribute(10, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, FormKeyPressed));
		builder.AddAttribute(11, "ChildContent", new RenderFragment(RenderPhoneInput));
		// Reference captures assign _phoneForm and _phoneInput during rendering, so they can be
		// used only after the first render.
		builder.AddComponentReferenceCapture(12, value => _phoneForm = (MudForm)value);
		builder.CloseComponent();
		builder.OpenElement(13, "div");
		// This copy of the terms link shows only on extra-small screens, while the footer copy
		// uses d-none d-sm-flex, so only one of the two is visible at a time.
		builder.AddAttribute(14, "class", "mt-auto mb-8 d-flex d-sm-none");
		RenderTermsLink(builder, 15);
		builder.CloseElement();
		builder.CloseElement();
	}

	private void RenderPhoneInput(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-flex flex-row px-0 py-3");
		builder.OpenComponent<PhoneInput>(2);
		builder.AddAttribute(3, "Placeholder", Resource.PhoneNumber);
		builder.AddAttribute(4, "Prefix", SelectedPhonePrefix);
		// Wrapping the parent's callback with this as receiver forwards the new prefix upward; the
		// displayed value changes only when the parent passes it back in.
		builder.AddAttribute(5, "PrefixChanged", EventCallback.Factory.Create<string>(this, SelectedPhonePrefixChanged));
		builder.AddAttribute(6, "Number", InputNumber);
		builder.AddAttribute(7, "NumberChanged", EventCallback.Factory.Create<string>(this, InputNumberChanged));
		builder.AddAttribute(8, "FullWidth", true);
		builder.AddAttribute(9, "Required", true);
		builder.AddAttribute(10, "Immediate", true);
		// While the user types, validation runs at most once per second (1000 ms debounce).
		builder.AddAttribute(11, "ValidationDebounceInterval", 1000);
		builder.AddAttribute(12, "Style", "max-width: 700px");
		builder.AddAttribute(13, "enterkeyhint", "next");
		builder.AddComponentReferenceCapture(14, value => _phoneInput = (PhoneInput)value);
		builder.CloseComponent();
		builder.CloseElement();
	}

	private void RenderFooterCenter(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-none d-sm-flex justify-center align-end flex-column");
		builder.AddAttribute(2, "Style", "height: 100%");
		RenderTermsLink(builder, 3);
		builder.CloseElement();
	}

	private void RenderFooterRight(RenderTreeBuilder builder)
	{
		builder.OpenComponent<KioskFooterButton>(0);
		// Loading and Disabled both follow IsNextPageLoading, so Next cannot be pressed again
		// while the next page is loading.
		builder.AddAttribute(1, "Loading", IsNextPageLoading);
		builder.AddAttribute(2, "Text", Resource.Next);
		builder.AddAttribute(3, "IconEnd", "icon-chevron-right");
		builder.AddAttribute(4, "Color", KioskButtonColor.Primary);
		builder.AddAttribute(5, "OnButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAndSubmit));
		builder.AddAttribute(6, "Disabled", IsNextPageLoading);
		builder.CloseComponent();
	}

	/// <summary>
	/// Uses sequence, sequence + 1 and sequence + 2, so callers must leave three numbers free:
	/// RenderBody passes 15 (uses 15 to 17) and RenderFooterCenter passes 3.
	/// </summary>
	private void RenderTermsLink(RenderTreeBuilder builder, int sequence)
	{
		builder.OpenComponent<CheckInTermsLink>(sequence);
		builder.AddAttribute(sequence + 1, "PropertyId", PropertyId);
		builder.AddAttribute(sequence + 2, "AuthCode", AuthCode);
		builder.CloseComponent();
	}
	
	protected override async Task OnInitializedAsync()
	{
		await base.OnInitializedAsync();
		BlurElement = new BlurElementWrapper(Js);
		await BlurElement.Init();
		await InvokeAsync(StateHasChanged);
		// TrySetResult does not throw if the task has already completed.
		_loaded.TrySetResult();
	}
	
	private MudForm _phoneForm = null!;
	
	private PhoneInput _phoneInput = null!;
	
	private async Task FormKeyPressed(KeyboardEventArgs e)
	{
		var key = e.Key;
		// Any other key falls through and does nothing.
		if (key is "Enter" or "NumpadEnter")
		{
			await _loaded.Task; //so the dom for BlurElement is ready
			await BlurElement.BlurElementByClassName("mud-input-root"); //reset vKeydown
			await ValidateAndSubmit();
		}
	}

	private async Task ValidateAndSubmit()
	{
		// Waits until the PhoneInput's Loaded task completes before reading it.
		await _phoneInput.Loaded.Task;
		// The validator returns null for a valid number. Any other result shows the validation
		// message, runs form validation and returns without submitting. Only InputNumber is
		// checked, not the prefix.
		if (CommonValidators.PhoneNumberValidator().Invoke(InputNumber) != null)
		{
			_phoneInput.ForceShowValidation();
			await _phoneForm.Validate();
			return;
		}
		await Submit.InvokeAsync();
	}
}
