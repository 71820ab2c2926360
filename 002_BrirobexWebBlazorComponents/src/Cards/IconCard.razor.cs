/*
 * Parameters for a card showing a heading and subheading alongside an icon name, an image source
 * with alt text, and an extra CSS class.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Icons;
using Brirobex.WebBlazor.Components.Text;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class IconCard : ComponentBase
{
    [Parameter]
    public string Heading { get; set; }

    [Parameter]
    public string SubHeading { get; set; }

    [Parameter]
    public string Icon { get; set; }

    [Parameter]
    public string ImgSrc { get; set; }

    [Parameter]
    public string ImgAlt { get; set; }

    [Parameter]
    public string Class { get; set; }
}
