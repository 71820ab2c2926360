/*
 * Renders an elevated card showing TotalText in bold, with UsedText on a second line only when it
 * holds visible characters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brirobex.WebBlazor.Components.Subscriptions;

public class LicenceStatusCard : ComponentBase
{
	[Parameter]
	public string TotalText { get; set; }
	
	[Parameter]
	public string UsedText { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.OpenComponent<MudPaper>(1);
		builder.AddAttribute(2, "Elevation", 25);
		builder.AddAttribute(3, "Class", "license-status-card");
		builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
		{
			card.OpenComponent<MudText>(5);
			card.AddAttribute(6, "Class", "font-bold");
			card.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, TotalText)));
			card.CloseComponent();

			// Null, empty or whitespace-only UsedText omits the line and its top margin entirely,
			// rather than leaving a blank gap.
			if (!string.IsNullOrWhiteSpace(UsedText))
			{
				card.OpenComponent<MudText>(9);
				card.AddAttribute(10, "Style", "margin-top: 8px;");
				card.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(12, UsedText)));
				card.CloseComponent();
			}
		}));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
