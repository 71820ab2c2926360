/*
 * Declares the source, delete callback and CSS Height, default "100px", of a short image.
 */
namespace Brirobex.WebBlazor.Components.Images;

public partial class ShortImage
{
    [Parameter] public string ImageSource { get; set; }
    [Parameter] public Action OnDeleteClick { get; set; }
    [Parameter] public string Height { get; set; } = "100px";
}
