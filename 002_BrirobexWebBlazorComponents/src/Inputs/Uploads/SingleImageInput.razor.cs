/*
 * An image picker bound to one ImageDto, kept in a list that holds at most one element, with the
 * maximum pixel size and file format given as parameters.
 */
using Microsoft.AspNetCore.Components;
using Brirobex.WebBlazor.Components.Images;
using Brirobex.WebBlazor.Components.Enums;
using Brirobex.WebBlazor.Components.Resources;
using Portable.Dtos.Images;

namespace Brirobex.WebBlazor.Components.Inputs.Uploads;

public partial class SingleImageInput : ComponentBase
{
    private readonly List<ImageDto> _images = new();
    private bool _imageGalleryVisible;

    [Parameter]
    public ImageDto Image
    {
        get => _images.FirstOrDefault();
        set
        {
            // Setting the image that is already held returns early, so ImageChanged fires only
            // when the image really changes; a null value empties the list and is still reported.
            if (value == _images.FirstOrDefault())
            {
                return;
            }

            _images.Clear();
            if (value != null)
            {
                _images.Add(value);
            }

            ImageChanged.InvokeAsync(value);
        }
    }

    [Parameter]
    public EventCallback<ImageDto> ImageChanged { get; set; }

    [Parameter]
    public int MaxImageSizePixels { get; set; } = 512;

    [Parameter]
    public string ImageFileFormat { get; set; } = "jpeg";
}
