/*
 * Builds the class list for a single icon from its name, font color and size.
 */
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Helpers;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Icons;

public partial class BrirobexIcon
{
    [Parameter] public string? Icon { get; set; }
    [Parameter] public FontColor Color { get; set; }
    [Parameter] public IconSize Size { get; set; }
    [Parameter] public string? Style { get; set; }
    [Parameter] public string? Class { get; set; }

    private string SizeClass => Size switch
    {
        IconSize.Xxs => "brirobex-icon-xxs",
        IconSize.Xs => "brirobex-icon-xs",
        IconSize.Sm => "brirobex-icon-sm",
        IconSize.Md => "brirobex-icon-md",
        IconSize.Lg => "brirobex-icon-lg",
        IconSize.Xl => "brirobex-icon-xl",
        IconSize.Xxl => "brirobex-icon-2xl",
        _ => "",
    };

    /// <summary>
    /// Icon is used as a class only when it is non-null and does not start with "&lt;"; a null Icon
    /// makes the comparison null rather than false, so it is skipped, as is markup such as
    /// "&lt;svg&gt;".
    /// </summary>
    private string DerivedClass => new CssBuilder()
        .AddClass(Icon, Icon?.StartsWith("<") == false)
        .AddClass(ColorMap.GetFontColorClass(Color))
        .AddClass(SizeClass)
        .AddClass(Class)
        .Build();
}
