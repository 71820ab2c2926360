/*
 * Renders an alert banner whose CSS classes, icon colour and text colour follow Severity. It shows
 * a title and subtitle, an optional action button, an optional close button and optional extra
 * content below. The computed properties turn the parameters into class strings and colours, and
 * BuildRenderTree reads them on each render. Clicking close clears the private visibility flag,
 * after which the component renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BriroBex.Portable.Common.Enums;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Buttons;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Banners;

public class AlertBanner : ComponentBase
{
    [Parameter] public string Title { get; set; }
    [Parameter] public string Subtitle { get; set; }
    [Parameter] public string Icon { get; set; }
    [Parameter] public string ActionText { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public Severity Severity { get; set; }
    [Parameter] public string Class { get; set; }

    /// <summary>
    /// Off by default, so the title and subtitle stay BlackDark whatever the Severity is.
    /// </summary>
    [Parameter] public bool UseColoredText { get; set; } = false;

    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public string ChildContentClass { get; set; }

    [Parameter] public bool UseFeatureIcon { get; set; } = true;
    [Parameter] public bool Dismissible { get; set; } = true;
    [Parameter] public bool AlignHeaderTop { get; set; }
    [Parameter] public bool HasShadow { get; set; } = true;

    /// <summary>
    /// Only Hide sets this to false, and nothing here sets it back, so a dismissed banner stays
    /// gone for this component instance.
    /// </summary>
    private bool _isVisible = true;
    
    /// <summary>
    /// Severity.Normal and any value without an arm add no modifier class.
    /// </summary>
    private string TypeClass => Severity switch
    {
        Severity.Normal => "",
        Severity.Warning => "is-warning",
        Severity.Success => "is-success",
        Severity.Info => "is-info",
        _ => ""
    };

    /// <summary>
    /// Picks the FeatureIcon colour; Normal and any value without an arm fall back to
    /// BrirobexWhite.
    /// </summary>
    private IconColor Color => Severity switch
    {
        Severity.Warning => IconColor.BrirobexYellow,
        Severity.Success => IconColor.BrirobexRed,
        Severity.Info => IconColor.BrirobexInfo,
        _ => IconColor.BrirobexWhite
    };

    private string HasShadowClass => HasShadow ? "shadow" : "";

    /// <summary>
    /// For example, UseColoredText true with Severity.Info gives BlueDark; with UseColoredText
    /// false every Severity gives BlackDark.
    /// </summary>
    private FontColor FontColor =>
        UseColoredText
            ? Severity switch
            {
                Severity.Warning => FontColor.YellowDark,
                Severity.Success => FontColor.RedSemi,
                Severity.Info => FontColor.BlueDark,
                _ => FontColor.BlackDark
            }
            : FontColor.BlackDark;

    private void Hide() => _isVisible = false;
    /// <summary>
    /// Adds a 2px gap between the title and subtitle only when Subtitle has non-whitespace text.
    /// </summary>
    private string TitleContainerStyle => string.IsNullOrWhiteSpace(Subtitle) ? "" : "gap: 2px;";

    /// <summary>
    /// Negative top and right margin classes are added only for a banner that is both dismissible
    /// and aligned to the top.
    /// </summary>
    private string CloseButton =>
        new CssBuilder("alert-banner-close pa-1")
            .AddClass("mt-n1 mr-n1", Dismissible && AlignHeaderTop)
            .Build();

    /// <summary>
    /// Aligns the close button's wrapper to the top or the centre to match AlignHeaderTop. Both
    /// classes depend on Dismissible, although the wrapper is only rendered when Dismissible is
    /// true.
    /// </summary>
    private string CloseButtonContainer =>
        new CssBuilder("d-flex")
            .AddClass("align-start", Dismissible && AlignHeaderTop)
            .AddClass("align-center", Dismissible && !AlignHeaderTop)
            .Build();

    /// <summary>
    /// Centres the header row vertically unless AlignHeaderTop is set, in which case it gets no
    /// alignment class.
    /// </summary>
    private string HeaderContainer =>
        new CssBuilder("d-flex gap-4")
            .AddClass("align-center", !AlignHeaderTop)
            .Build();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Once dismissed, the banner emits no markup at all, ChildContent included.
        if (!_isVisible) return;

        builder.OpenElement(0, "div");
        // For example, Severity.Warning with Class "mb-4" and HasShadow true gives
        // "alert-banner-main is-warning mb-4 shadow"; a null Class leaves only extra spaces.
        builder.AddAttribute(1, "class", $"alert-banner-main {TypeClass} {Class} {HasShadowClass}");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column w100");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", HeaderContainer);

        // The FeatureIcon needs both a non-blank Icon and UseFeatureIcon. In every other case a
        // MudIcon is rendered with the same Icon value, even when Icon is blank.
        if (!string.IsNullOrWhiteSpace(Icon) && UseFeatureIcon)
        {
            builder.OpenComponent<FeatureIcon>(6);
            builder.AddComponentParameter(7, "Icon", Icon);
            builder.AddComponentParameter(8, "Color", Color);
            builder.AddComponentParameter(9, "Style", "mix-blend-mode: multiply");
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudIcon>(10);
            builder.AddComponentParameter(11, "Icon", Icon);
            builder.AddComponentParameter(12, "Class", "ml-1");
            builder.CloseComponent();
        }

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "mr-2 alert-banner-inner");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "d-flex flex-column");
        builder.AddAttribute(17, "style", TitleContainerStyle);

        builder.OpenComponent<BrirobexText>(18);
        builder.AddComponentParameter(19, "Size", FontSize.Sm);
        builder.AddComponentParameter(20, "Color", FontColor);
        builder.AddComponentParameter(21, "Weight", FontWeight.Bold);
        builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(content => content.AddContent(23, Title)));
        builder.CloseComponent();

        // The subtitle text component is always emitted, even when Subtitle is blank; only the
        // container gap depends on it.
        builder.OpenComponent<BrirobexText>(24);
        builder.AddComponentParameter(25, "Size", FontSize.Sm);
        builder.AddComponentParameter(26, "Color", FontColor);
        builder.AddComponentParameter(27, "Weight", FontWeight.Medium);
        builder.AddComponentParameter(28, "ChildContent", (RenderFragment)(content => content.AddContent(29, Subtitle)));
        builder.CloseComponent();

        builder.CloseElement();

        // The action button appears only when the parent bound OnClick, and ActionText becomes its
        // label.
        if (OnClick.HasDelegate)
        {
            builder.OpenComponent<BrirobexButton>(30);
            // Wraps the parameterless OnClick as an EventCallback of MouseEventArgs, the same form
            // LoginLinkResultView passes to BrirobexButton's OnClick.
            builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddComponentParameter(32, "Type", Enums.ButtonType.TertiaryText);
            builder.AddComponentParameter(33, "ButtonStyle", "font-weight: var(--font-weight-semi-bold)");
            builder.AddComponentParameter(34, "ChildContent", (RenderFragment)(content => content.AddContent(35, ActionText)));
            builder.CloseComponent();
        }

        // Closes the inner block that holds the text and the action button; the header row stays
        // open so the close button can follow it.
        builder.CloseElement();

        if (Dismissible)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", CloseButtonContainer);
            builder.OpenComponent<MudIconButton>(38);
            builder.AddComponentParameter(39, "Class", CloseButton);
            builder.AddComponentParameter(40, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12 19 6.41z\"/>");
            // Hide runs through an EventCallback, so the component re-renders and the visibility
            // check at the top of BuildRenderTree returns early.
            builder.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Hide));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Closes the header row. ChildContent follows inside the column wrapper, so it sits below
        // the header.
        builder.CloseElement();

        if (ChildContent != null)
        {
            builder.OpenElement(42, "div");
            // A null ChildContentClass leaves this div without a class attribute.
            builder.AddAttribute(43, "class", ChildContentClass);
            builder.AddContent(44, ChildContent);
            builder.CloseElement();
        }

        builder.CloseElement();
        // The first close ends the column wrapper and the second ends the outer banner div.
        builder.CloseElement();
    }
}
