/*
 * Renders one named row with a Free/Paid switch, bolding whichever label matches IsPaid. The
 * switch shows IsPaid and reports changes through IsPaidChanged, so the parent owns the value and
 * can bind it two-way. Disabled is passed straight to the switch, and Highlighted adds elevation
 * and a highlight class to the row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Subscriptions;

public class PaidStatusListItem : ComponentBase
{
	[Parameter]
	public string Name { get; set; }

	[Parameter]
	public bool IsPaid { get; set; }

	[Parameter]
	public EventCallback<bool> IsPaidChanged { get; set; }

	[Parameter]
	public bool Disabled { get; set; }

	[Parameter]
	public bool Highlighted { get; set; }

	/// <summary>
	/// Example: Highlighted true gives "paid-status-list-item mud-elevation-2 is-highlighted";
	/// false gives just the base class.
	/// </summary>
	private string MudPaperClass => "paid-status-list-item" + (Highlighted ? " mud-elevation-2 is-highlighted" : "");

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.OpenComponent<MudPaper>(1);
		builder.AddAttribute(2, "Elevation", 0);
		builder.AddAttribute(3, "Class", MudPaperClass);
		builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
		{
			paper.OpenComponent<MudText>(5);
			paper.AddAttribute(6, "Typo", Typo.body2);
			paper.AddAttribute(7, "Style", "font-weight: var(--font-weight-bold);");
			paper.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, Name)));
			paper.CloseComponent();

			paper.OpenElement(10, "div");
			paper.AddAttribute(11, "class", "d-flex align-center");

			paper.OpenComponent<MudText>(12);
			paper.AddAttribute(13, "Typo", Typo.body2);
			// Free is bolded when IsPaid is false; the right margin separates it from the switch
			// in both states.
			paper.AddAttribute(14, "Style", "margin-right: 16px;" + (IsPaid ? "" : "font-weight: var(--font-weight-bold);"));
			paper.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, Resource.Free)));
			paper.CloseComponent();

			paper.OpenComponent<MudSwitch<bool>>(17);
			paper.AddAttribute(18, "Value", IsPaid);
			// This component never assigns IsPaid itself; a toggle only reaches the switch's Value
			// again when the parent passes the new value back down.
			paper.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create(this, IsPaidChanged));
			paper.AddAttribute(20, "Color", Color.Primary);
			paper.AddAttribute(21, "Style", "margin-right: 0;margin-inline-end: 0;");
			paper.AddAttribute(22, "Disabled", Disabled);
			paper.CloseComponent();

			paper.OpenComponent<MudText>(23);
			paper.AddAttribute(24, "Typo", Typo.body2);
			// Mirrors the Free label: exactly one of the two labels is bold at any time.
			paper.AddAttribute(25, "Style", IsPaid ? "font-weight: var(--font-weight-bold);" : "");
			paper.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, Resource.Paid)));
			paper.CloseComponent();

			paper.CloseElement();
		}));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
