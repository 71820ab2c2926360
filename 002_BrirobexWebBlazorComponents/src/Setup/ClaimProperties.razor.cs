/*
 * Shows the user's unclaimed properties as selectable buttons and sends the chosen ones as a claim
 * request. OnInitializedAsync fills _properties from IClaimablePropertyService, wrapping each DTO
 * in a SelectableProperty that starts unselected, and sets _isLoading around the call so the
 * render tree shows skeletons meanwhile. Click handlers flip IsSelected flags in place, and each
 * render reads them back for the button styling, the select-all label and whether Next is enabled.
 * OnSendRequest sends the selected ids and navigates to the managed-properties page only when the
 * service reports success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Resources;
using MudBlazor;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Constants;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Services.Property;
using Microsoft.AspNetCore.Components.Web;
using Portable.Dtos.Account;
using System.Collections.Generic;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Setup;

public class ClaimProperties : ComponentBase
{
	[Inject]
	private NavigationManager NavigationManager { get; set; }
	[Inject]
	private IClaimablePropertyService ClaimablePropertyService { get; set; }

	/// <summary>
	/// True only while OnInitializedAsync awaits the service; both skeleton branches depend on it.
	/// </summary>
	private bool _isLoading = false;

	/// <summary>
	/// False for an empty list, so Next stays disabled until at least one property is picked.
	/// </summary>
	private bool CanSubmit => _properties.Any(p => p.IsSelected == true);

	/// <summary>
	/// Starts empty so renders before the load completes have a list to read; the load replaces it
	/// wholesale.
	/// </summary>
	private List<SelectableProperty> _properties = new List<SelectableProperty>();

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "h100 d-flex flex-column flex-md-grow-1");
		builder.AddAttribute(2, "style", "max-width: 600px");

		builder.OpenComponent<MudText>(3);
		builder.AddAttribute(4, "Typo", Typo.h4);
		builder.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, Resource.NavPropertiesClaim)));
		builder.CloseComponent();

		builder.OpenComponent<MudText>(7);
		builder.AddAttribute(8, "class", "less-line-height");
		builder.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, Resource.PossiblePropertiesForUser)));
		builder.CloseComponent();

		builder.OpenComponent<MudText>(11);
		builder.AddAttribute(12, "class", "less-line-height pb-6");
		builder.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, Resource.SelectPropertiesToClaim)));
		builder.CloseComponent();

		if (_isLoading)
		{
			builder.OpenComponent<MudSkeleton>(15);
			builder.AddAttribute(16, "Width", "120px");
			builder.AddAttribute(17, "Height", "60px");
			builder.CloseComponent();
		}
		else
		{
			builder.OpenComponent<MudText>(18);
			builder.AddAttribute(19, "Typo", Typo.h6);
			builder.AddAttribute(20, "class", "select-all");
			builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSelectAll));
			// All returns true on an empty list, so with no properties the label shows the
			// deselect text.
			builder.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23,
				_properties.All(p => p.IsSelected) ? Resource.DeselectAllProperties : Resource.SelectAllProperties)));
			builder.CloseComponent();
		}

		builder.OpenElement(24, "div");
		builder.AddAttribute(25, "class", "property-list-container");

		if (_isLoading)
		{
			builder.OpenComponent<MudSkeleton>(26);
			builder.AddAttribute(27, "Width", "100%");
			builder.AddAttribute(28, "Height", "100%");
			builder.AddAttribute(29, "class", "loading-skeletons");
			builder.CloseComponent();
		}
		else
		{
			// Every item reuses sequence numbers 30 to 42, so the renderer matches items by
			// position rather than by any key.
			foreach (SelectableProperty property in _properties)
			{
				builder.OpenElement(30, "button");
				builder.AddAttribute(31, "class", "property-summary " + (property.IsSelected ? "selected" : ""));
				// A foreach variable is fresh per iteration, so each button's lambda toggles its
				// own item.
				builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TogglePropertySelected(property)));

				builder.OpenComponent<MudText>(33);
				builder.AddAttribute(34, "Typo", Typo.h6);
				builder.AddAttribute(35, "ChildContent", (RenderFragment)(text => text.AddContent(36, property.Details.Name)));
				builder.CloseComponent();

				builder.OpenComponent<MudText>(37);
				builder.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, AddressFirstLine(property.Details))));
				builder.CloseComponent();

				builder.OpenComponent<MudText>(40);
				builder.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, AddressSecondLine(property.Details))));
				builder.CloseComponent();

				builder.CloseElement();
			}
		}

		builder.CloseElement();
		// Closes the outer column div, so the button stack below renders after that column,
		// outside its 600px limit.
		builder.CloseElement();

		builder.OpenComponent<MudStack>(43);
		builder.AddAttribute(44, "class", "align-end px-md-2 py-4 py-md-0");
		builder.AddAttribute(45, "Spacing", 8);
		builder.AddAttribute(46, "Row", true);
		builder.AddAttribute(47, "ChildContent", (RenderFragment)(stack =>
		{
			stack.OpenComponent<BrirobexButton>(48);
			// Leaves without sending anything; current selections are not kept.
			stack.AddAttribute(49, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(PageUrls.ManagedProperties())));
			stack.AddAttribute(50, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.41 7.41L14 6l-6 6 6 6 1.41-1.41L10.83 12z\"/>");
			stack.AddAttribute(51, "Type", ButtonType.Secondary);
			stack.AddAttribute(52, "Size", ButtonSize.Lg);
			stack.AddAttribute(53, "ChildContent", (RenderFragment)(content => content.AddContent(54, Resource.Back)));
			stack.CloseComponent();

			stack.OpenComponent<BrirobexButton>(55);
			// Re-evaluated on every render, which follows each click handler because the callbacks
			// are bound to this component.
			stack.AddAttribute(56, "Disabled", !CanSubmit);
			stack.AddAttribute(57, "EndIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>");
			stack.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSendRequest));
			stack.AddAttribute(59, "Size", ButtonSize.Lg);
			stack.AddAttribute(60, "ChildContent", (RenderFragment)(content => content.AddContent(61, Resource.Next)));
			stack.CloseComponent();
		}));
		builder.CloseComponent();
	}

	protected override async Task OnInitializedAsync()
	{
		// If the service call does not complete at once, Blazor renders during the await, showing
		// the skeletons; it renders again once this method finishes.
		_isLoading = true;

		var properties = await ClaimablePropertyService.GetUnclaimedPropertiesForUser();

		_properties = properties.Select(p => new SelectableProperty { Details = p, IsSelected = false }).ToList();

		_isLoading = false;
	}

	private void ToggleSelectAll()
	{
		// Example: with three properties, two selected, one is unselected, so all three become
		// selected; a second click finds none unselected and clears all. An empty list falls to
		// the else branch and changes nothing.
		if (_properties.Any(p => p.IsSelected == false))
		{
			// Any are not selected, so select them all
			foreach (SelectableProperty p in _properties)
			{
				p.IsSelected = true;
			}
		}
		else
		{
			// All already selected, so deselect them
			foreach (SelectableProperty p in _properties)
			{
				p.IsSelected = false;
			}
		}
	}

	private void TogglePropertySelected(SelectableProperty property)
	{
		property.IsSelected = ! property.IsSelected;
	}

	/// <summary>
	/// Splits at the first comma only: "12 High St, Town, Shire" gives "12 High St". With no comma
	/// it returns an empty string, leaving the whole address to the second line.
	/// </summary>
	private string AddressFirstLine(UnclaimedUserPropertyDto property)
	{
		int indexOfComma = property.Address.IndexOf(",", StringComparison.Ordinal);

		if (indexOfComma == -1)
			return "";

		return property.Address.Substring(0, indexOfComma).Trim();
	}

	/// <summary>
	/// Counterpart of AddressFirstLine: "12 High St, Town, Shire" gives "Town, Shire", and an
	/// address with no comma is returned unchanged.
	/// </summary>
	private string AddressSecondLine(UnclaimedUserPropertyDto property)
	{
		int indexOfComma = property.Address.IndexOf(",", StringComparison.Ordinal);

		if (indexOfComma == -1)
			return property.Address;

		return property.Address.Substring(indexOfComma + 1).Trim();
	}

	private async Task OnSendRequest()
	{
		var propertyIds = _properties.Where(p => p.IsSelected).Select(p => p.Details.Id).ToList();

		var requestSent = await ClaimablePropertyService.ClaimPropertiesForUser(propertyIds);

		// On a false result the page stays as it is, with the selection intact, so the user can
		// press Next again.
		if (requestSent)
			NavigationManager.NavigateTo(PageUrls.ManagedProperties());
	}

	/// <summary>
	/// Pairs a DTO with a mutable selection flag; the handlers change these instances in place
	/// rather than rebuilding the list.
	/// </summary>
	private class SelectableProperty
	{
		public UnclaimedUserPropertyDto Details { get; set; }
		public bool IsSelected { get; set; }
	}
}
