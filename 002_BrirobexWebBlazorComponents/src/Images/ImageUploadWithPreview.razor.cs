/*
 * Keeps one bindable image for an upload preview, falling back to a bundled default picture when
 * the image has no usable Uri.
 */
using Portable.Dtos.Images;
using Brirobex.WebBlazor.Components.Resources;

namespace Brirobex.WebBlazor.Components.Images;

public partial class ImageUploadWithPreview
{
    private const string DefaultPropertyImagePath = "./_content/Brirobex.WebBlazor.Components/images/propertyProfileDefault.png";

    [Parameter] public EventCallback<ImageDto> ImageChanged { get; set; }
    [Parameter] public ImageDto? Image
    {
        get => _images.FirstOrDefault();
        set

        {
            // The same instance is ignored, so setting it again raises no ImageChanged; otherwise
            // the list is replaced and the callback fires without being awaited.
            if(ReferenceEquals(value, _images.FirstOrDefault()))
                return;

            _images.Clear();

            if (value != null)
                _images.Add(value);

            ImageChanged.InvokeAsync(value);
        }
    }
    [Parameter] public int MaxImageSizePixels { get; set; } = 512;


    private string UploadImageHelperText => string.Format(Resource.UploadImageHelperText, 20);
    private string? CurrentImageSource => string.IsNullOrWhiteSpace(Image?.Uri) ? DefaultPropertyImagePath : Image.Uri;

    private readonly List<ImageDto?> _images = new();
}
