/*
 * Code-behind for a dashboard card that takes icon, title, body content and action-link settings
 * as parameters. It combines fixed layout classes with caller-supplied header and footer classes,
 * and picks the content padding style from one flag.
 */
using Microsoft.AspNetCore.Components;
using BriroBex.Portable.Common.Enums;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Resources;
using Brirobex.WebBlazor.Components.Text;
using ButtonType = Brirobex.WebBlazor.Components.Enums.ButtonType;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class DashboardCard : ComponentBase
{
    [Parameter]
    public string Icon { get; set; }

    [Parameter]
    public FeatureIconSize IconSize { get; set; } = FeatureIconSize.Lg;

    [Parameter]
    public bool IconBackgroundCircles { get; set; } = true;

    [Parameter]
    public IconColor IconColor { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Subtitle { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Defaults to a localized resource string, assigned when the component is constructed, unless
    /// the parent passes its own text.
    /// </summary>
    [Parameter]
    public string ActionText { get; set; } = Resource.SeeMore;

    [Parameter]
    public string ActionHref { get; set; }

    [Parameter]
    public bool ActionOpenInNewTab { get; set; }

    [Parameter]
    public string ActionButtonEndIcon { get; set; }

    [Parameter]
    public string ActionButtonStartIcon { get; set; }

    [Parameter]
    public ButtonType ActionButtonType { get; set; } = ButtonType.PrimaryLink;

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public string CardClass { get; set; }

    [Parameter]
    public string HeaderClass { get; set; }

    [Parameter]
    public string FooterClass { get; set; }

    [Parameter]
    public bool HasContentPadding { get; set; } = true;

    /// <summary>
    /// With padding on this yields an empty style; with it off it yields a 12px top padding.
    /// </summary>
    private string ContentPaddingStyle
        => HasContentPadding ? string.Empty : "padding-top: 12px;";

    /// <summary>
    /// Caller classes follow the fixed layout classes; a null HeaderClass interpolates as empty and
    /// leaves a trailing space.
    /// </summary>
    private string CombinedHeaderClass
        => $"d-flex gap-5 justify-space-between align-center {HeaderClass}";

    /// <summary>
    /// Same pattern as the header: fixed flex and margin classes first, then FooterClass.
    /// </summary>
    private string CombinedFooterClass
        => $"d-flex d-sm-none mt-4 justify-end {FooterClass}";
}
