/*
 * Exposes an image source plus click and delete callbacks for a thumbnail.
 */
namespace Brirobex.WebBlazor.Components.Images;

public partial class ImageThumbnail
{
    [Parameter] public string Class { get; set; }
    [Parameter] public string ImageSource { get; set; }

    [Parameter] public Action OnImageClick { get; set; }
    [Parameter] public Action OnDeleteClick { get; set; }
    /// <summary>
    /// Swaps every ".large." for ".small.", so "p.large.jpg" becomes "p.small.jpg"; null stays
    /// null.
    /// </summary>
    private string? SmallImageSource => ImageSource?.Replace(".large.", ".small.");
}
