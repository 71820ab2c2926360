/*
 * Wraps CommandMenuDropdown behind an icon button and keeps the open state locally in _isOpen. The
 * activator button sets _isOpen to true, and the dropdown reports closing back through
 * IsOpenChanged, so the next render passes a consistent IsOpen. Caller-supplied ChildContent
 * becomes the dropdown's MenuItems. Size drives both the icon size and, when Small, an extra
 * activator class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Dropdowns;


namespace Brirobex.WebBlazor.Components.Menus;

public class BrirobexMenu : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public string MenuClass { get; set; }
    [Parameter] public string Icon { get; set; } = "icon-dots-vertical";
    [Parameter] public string Style { get; set; }
    [Parameter] public MudBlazor.Size Size { get; set; } = MudBlazor.Size.Medium;
    [Parameter] public MudBlazor.Origin AnchorOrigin { get; set; }
    [Parameter] public MudBlazor.Origin TransformOrigin { get; set; }
    [Parameter] public int MaxHeight { get; set; } = 250;
    [Parameter] public bool DenseButton { get; set; }

    /// <summary>
    /// Only Size.Small adds a modifier class; every other size gets the default activator sizing.
    /// </summary>
    private string SizeClass => Size == MudBlazor.Size.Small ? "activator-sm" : string.Empty;

    private string ActivatorClass
    {
        get
        {
            // For example, Small with DenseButton gives "activator-button mud-ripple activator-sm
            // is-dense". Medium without DenseButton gives only the two base classes.
            var cssBuilder = new CssBuilder("activator-button mud-ripple");
            cssBuilder.AddClass(SizeClass);
            cssBuilder.AddClass("is-dense", DenseButton);
            return cssBuilder.Build();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"d-flex {Class}");
        builder.AddAttribute(2, "style", Style);

        builder.OpenComponent<CommandMenuDropdown>(3);
        builder.AddComponentParameter(4, "AnchorOrigin", AnchorOrigin);
        builder.AddComponentParameter(5, "TransformOrigin", TransformOrigin);
        builder.AddComponentParameter(6, "ListStyle", "width: 200px");
        builder.AddComponentParameter(7, "MaxHeight", MaxHeight);
        builder.AddComponentParameter(8, "MenuClass", MenuClass);
        builder.AddComponentParameter(9, "IsOpen", _isOpen);
        // Without this write-back, a dropdown closed from inside would leave _isOpen true, and the
        // next render would reopen it.
        builder.AddComponentParameter(10, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => { _isOpen = value; }));
        builder.AddAttribute(11, "Activator", (RenderFragment)(activator =>
        {
            activator.OpenElement(12, "button");
            activator.AddAttribute(13, "class", ActivatorClass);
            activator.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _isOpen = true; }));
            // Stopping propagation and preventing the default action keep this click from reaching
            // parent handlers such as a clickable row, or submitting an enclosing form.
            activator.AddEventStopPropagationAttribute(15, "onclick", true);
            activator.AddEventPreventDefaultAttribute(16, "onclick", true);

            activator.OpenComponent<MudBlazor.MudIcon>(17);
            activator.AddComponentParameter(18, "Icon", Icon);
            activator.AddComponentParameter(19, "Size", Size);
            activator.CloseComponent();

            activator.CloseElement();
        }));
        builder.AddAttribute(20, "MenuItems", (RenderFragment)(items => items.AddContent(21, ChildContent)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private bool _isOpen;
}
