/*
 * Renders a kiosk header made of a colored block, which holds an operation icon and the operation
 * name, followed by the property name. OperationColor picks both the block's CSS class and the
 * operation text color; the property name is always rendered in the info color.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Text;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Kiosk;

public class HeaderWidget: ComponentBase
{
	[Parameter]
	public string OperationIcon { get; set; } = null!;
	
	[Parameter]
	public string Operation { get; set; } = null!;

	[Parameter]
	public string PropertyName { get; set; } = null!;
	
	[Parameter]
	public IconColor OperationColor { get; set; }
	
	[Parameter]
	public string? Class { get; set; }

	/// <summary>
	/// Primary maps to "primary" and Info to "info"; every other IconColor falls back to
	/// "icon-primary".
	/// </summary>
	private string ColorClass => OperationColor switch
	{
		IconColor.Primary => "primary",
		IconColor.Info => "info",
		_ => "icon-primary"
	};

	/// <summary>
	/// The text color contrasts with the block: a Primary operation gets Info text, and any other
	/// color gets Primary text.
	/// </summary>
	private FontColor Color => OperationColor == IconColor.Primary ? FontColor.Info : FontColor.Primary;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		// Class is appended after a space; when it is null the result is "header-title-container "
		// with a trailing space.
		builder.AddAttribute(1, "class", "header-title-container " + Class);
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "operation " + ColorClass);
		builder.OpenElement(4, "span");
		// OperationIcon is emitted as a CSS class on an empty span, alongside operation-icon,
		// rather than as text.
		builder.AddAttribute(5, "class", OperationIcon + " operation-icon");
		builder.CloseElement();
		builder.OpenComponent<BrirobexText>(6);
		builder.AddAttribute(7, "Responsive", true);
		builder.AddAttribute(8, "Size", FontSize.DisplayMd);
		builder.AddAttribute(9, "Color", (FontColor?)Color);
		builder.AddAttribute(10, "ChildContent", new RenderFragment(content => content.AddContent(0, Operation)));
		builder.CloseComponent();
		builder.CloseElement();
		builder.OpenComponent<BrirobexText>(11);
		builder.AddAttribute(12, "Responsive", true);
		builder.AddAttribute(13, "Size", FontSize.DisplayMd);
		builder.AddAttribute(14, "Color", (FontColor?)FontColor.Info);
		builder.AddAttribute(15, "Class", "property-no-overflow");
		builder.AddAttribute(16, "ChildContent", new RenderFragment(content => content.AddContent(0, PropertyName)));
		builder.CloseComponent();
		builder.CloseElement();
	}
}
