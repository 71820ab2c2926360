/*
 * Holds the inputs a parent passes to a card image component: image source, alt text, an integer
 * count and a click callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Brirobex.WebBlazor.Components.Cards;

public partial class CardImage : ComponentBase
{
    [Parameter]
    public string ImgSrc { get; set; }

    [Parameter]
    public string ImageAlt { get; set; }

    [Parameter]
    public int ImageCount { get; set; }

    [Parameter]
    public EventCallback ImageClicked { get; set; }
}
