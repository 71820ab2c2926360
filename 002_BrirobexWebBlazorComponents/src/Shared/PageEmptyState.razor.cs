using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Shared;

/// <summary>
/// The Page Empty State
/// </summary>
public class PageEmptyState : ComponentBase
{
    /// <summary>
    /// The Optional Icon to render e.g. icon-plus-circle. Check in storybook or figma which icons we have available
    /// </summary>
    [Parameter]
    public string? Icon { get; set; }

    /// <summary>
    /// The Heading to Display
    /// </summary>
    [Parameter]
    public string? Heading { get; set; }

    /// <summary>
    /// The SubHeading to Display
    /// </summary>
    [Parameter]
    public string? SubHeading { get; set; }

    /// <summary>
    /// The Text of the Primary Button call to action
    /// </summary>
    [Parameter]
    public string? PrimaryButtonText { get; set; }

    /// <summary>
    /// Optional StartIcon that will render to the left of the Primary Button Text
    /// </summary>
    [Parameter]
    public string? PrimaryButtonStartIcon { get; set; }

    /// <summary>
    /// The Function Action that will run when hitting the Primary button
    /// </summary>
    [Parameter]
    public EventCallback PrimaryButtonOnClick { get; set; }

    /// <summary>
    /// Whether the button is disabled. If this is True, the Function Action will not Run on button click
    /// </summary>
    [Parameter]
    public bool PrimaryButtonDisabled { get; set; }

    /// <summary>
    /// Whether the button has a loading Animation. Disables the button also, same as PrimaryButtonDisabled flag
    /// </summary>
    [Parameter]
    public bool PrimaryButtonLoading { get; set; }

    /// <summary>
    /// Additonal Classes to be applied to the root container of this component.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// The base empty-state-container class always comes first. A null or empty Class adds nothing.
    /// </summary>
    private string DerivedClass => new CssBuilder("empty-state-container")
        .AddClass(Class)
        .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", DerivedClass);

        builder.OpenComponent<BrirobexFeaturedIcon>(3);
        // A null Icon falls back to icon-plus-circle, so the featured icon is always drawn.
        builder.AddAttribute(4, "Icon", Icon ?? "icon-plus-circle");
        builder.AddAttribute(5, "Size", IconSize.Xl);
        builder.AddAttribute(6, "Color", IconColor.Primary);
        builder.AddAttribute(7, "HasBorder", true);
        builder.CloseComponent();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "empty-state-content");

        builder.OpenComponent<BrirobexText>(12);
        builder.AddAttribute(13, "Size", FontSize.Xl);
        builder.AddAttribute(14, "Weight", FontWeight.Bold);
        // The cast to the nullable type is needed because BrirobexText's Color parameter is
        // FontColor?. A non-nullable value would not match the parameter type at runtime.
        builder.AddAttribute(15, "Color", (FontColor?)FontColor.Primary);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, Heading)));
        builder.CloseComponent();

        builder.OpenComponent<BrirobexText>(19);
        builder.AddAttribute(20, "Class", "text-center");
        builder.AddAttribute(21, "Size", FontSize.Sm);
        builder.AddAttribute(22, "Weight", FontWeight.Regular);
        builder.AddAttribute(23, "Color", (FontColor?)FontColor.Tertiary);
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(content => content.AddContent(25, SubHeading)));
        builder.CloseComponent();

        builder.CloseElement();

        // The button is always rendered, even when PrimaryButtonText is null, so callers should
        // supply text.
        builder.OpenComponent<BrirobexButton>(27);
        builder.AddAttribute(28, "Size", ButtonSize.Lg);
        // Same reason as above: IconSize is typed ButtonSize?, so the value is cast to match.
        builder.AddAttribute(29, "IconSize", (ButtonSize?)ButtonSize.Md);
        builder.AddAttribute(30, "StartIcon", PrimaryButtonStartIcon);
        builder.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrimaryButtonOnClick));
        builder.AddAttribute(32, "Disabled", PrimaryButtonDisabled);
        // Loading and Disabled are passed separately, and BrirobexButton decides how they combine.
        builder.AddAttribute(33, "Loading", PrimaryButtonLoading);
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, PrimaryButtonText)));
        builder.CloseComponent();

        builder.CloseElement();
    }
}
