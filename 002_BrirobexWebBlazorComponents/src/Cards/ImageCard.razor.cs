/*
 * Declares the extra inputs an image card takes on top of Card: the image source, alt text, a
 * count, a click callback, and headings. Render fragments let the parent supply its own markup for
 * chips, menu items, the start of the content header and the content footer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brirobex.WebBlazor.Components.Text;
using Brirobex.WebShared.Enums;

namespace Brirobex.WebBlazor.Components.Cards
{
    public partial class ImageCard : Card
    {
        [Parameter]
        public string ImgSrc { get; set; }
        [Parameter]
        public string ImageAlt { get; set; }
        [Parameter]
        public int ImageCount { get; set; }
        [Parameter]
        public EventCallback ImageClicked { get; set; }
        [Parameter]
        public RenderFragment Chips { get; set; }
        [Parameter]
        public RenderFragment MenuItems { get; set; }
        [Parameter]
        public RenderFragment ContentHeaderStart { get; set; }
        [Parameter]
        public RenderFragment ContentFooter { get; set; }
        [Parameter]
        public string Heading { get; set; }
        [Parameter]
        public string Subheading { get; set; }
    }
}
