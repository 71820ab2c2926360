/*
 * Renders a clickable card holding a checkbox, a label and a description, whose checked state can
 * be flipped either by clicking the card or by ticking the checkbox. Both paths go through the
 * IsChecked setter, which stores the value and reports the change to the parent through
 * IsCheckedChanged. The card and both texts take their CSS class from the current state.
 */
#nullable enable

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Cards;
using Brirobex.WebBlazor.Components.Enums;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Brirobex.WebBlazor.Components.Kiosk;

public partial class CheckBoxCard : ComponentBase
{
	private bool _isChecked = false;

	[Parameter]
	public bool IsChecked
	{
		get { return _isChecked; }
		set
		{
			// An equal value ends the setter early, so a parent that re-sends the same value when
			// it re-renders raises no IsCheckedChanged call.
			if (_isChecked == value) 
				return;
			_isChecked = value;
			// The returned task is discarded, so the setter does not wait for the parent's
			// handler; an unset callback does nothing when invoked.
			_ = IsCheckedChanged.InvokeAsync(_isChecked);
		}
	}

	[Parameter]
	public EventCallback<bool> IsCheckedChanged { get; set; }

	[Parameter]
	public string Label { get; set; } = null!;

	[Parameter]
	public string Description { get; set; } = null!;

	/// <summary>
	/// Shared by the card, label and description so all three restyle together when the state
	/// changes.
	/// </summary>
	private string CheckedClass => IsChecked ? "is-checked" : "is-unchecked";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<BaseToggleCard>(0);
		builder.AddComponentParameter(1, "CardClass", "flex-column " + CheckedClass);
		builder.AddComponentParameter(2, "CardStyle", "padding: 0 32px 16px 0;");
		// The card's toggle inverts the current value through the setter, so true becomes false
		// and the parent receives false.
		builder.AddComponentParameter(3, "OnToggle", EventCallback.Factory.Create(this, () => { IsChecked = !IsChecked; }));
		builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
		{
			card.OpenComponent<MudCheckBox<bool>>(5);
			card.AddComponentParameter(6, "Color", IsChecked ? Color.Primary : Color.Default);
			card.AddComponentParameter(7, "Value", IsChecked);
			// The checkbox reports its new value instead of a flip, but it reaches the same setter
			// and its no-change guard.
			card.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { IsChecked = value; }));
			card.AddAttribute(9, "ChildContent", (RenderFragment)(label =>
			{
				label.OpenComponent<MudText>(10);
				label.AddComponentParameter(11, "Typo", Typo.body2);
				label.AddComponentParameter(12, "Class", "check-box-card-text " + CheckedClass);
				label.AddAttribute(13, "ChildContent", (RenderFragment)(text => text.AddContent(14, Label)));
				label.CloseComponent();
			}));
			card.CloseComponent();

			card.OpenComponent<MudText>(16);
			card.AddComponentParameter(17, "Typo", Typo.body2);
			card.AddComponentParameter(18, "Class", "check-box-card-text font-book pl-12 " + CheckedClass);
			card.AddAttribute(19, "ChildContent", (RenderFragment)(text => text.AddContent(20, Description)));
			card.CloseComponent();
		}));
		builder.CloseComponent();
	}
}
