/*
 * Code-behind for a kiosk page layout whose parameters supply a heading and its colour, left,
 * centre and right footer fragments, width and height flags and an extra body class. The markup
 * reads these to build the page.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using MudBlazor.Utilities;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Templates;

[SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global")]
public partial class KioskTemplate
{
    [Parameter] public RenderFragment FooterLeft { get; set; }
    [Parameter] public RenderFragment FooterRight { get; set; }
    [Parameter] public RenderFragment FooterCenter { get; set; }
    [Parameter] public string Heading { get; set; }
    /// <summary>
    /// Only read when Heading is not blank; it selects the MudText heading coloured by HeadingColor
    /// instead of the responsive BrirobexText.
    /// </summary>
    [Parameter] public bool LegacyHeading { get; set; }
    [Parameter] public Color HeadingColor { get; set; }
    [Parameter] public bool FullWidth { get; set; }
    /// <summary>
    /// FullHeight and ShowFooter default to true, so a page that sets neither fills the height and
    /// shows its footer.
    /// </summary>
    [Parameter] public bool FullHeight { get; set; } = true;
    [Parameter] public bool ShowFooter { get; set; } = true;
    [Parameter] public bool FooterCenterGrow { get; set; }
    [Parameter] public string BodyClass { get; set; }

    /// <summary>
    /// Builds the body class string, adding "h100" only when FullHeight is true and then appending
    /// BodyClass; for example, FullHeight true with BodyClass "pad" yields "h100 pad".
    /// </summary>
    private string DerivedBodyClass =>
        new CssBuilder().AddClass("h100", FullHeight).AddClass(BodyClass).Build();
}
