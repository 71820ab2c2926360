/*
 * Passes a base64 image, a target width and height, a square-crop flag and an output format to the
 * JavaScript resizedataURL function, and returns its string.
 */
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class ImageResizeWrapper : AbstractInteropWrapper
{
    public ImageResizeWrapper(IJSRuntime js) : base(js, "imageResize2")
    {
    }

    public async Task<string> ResizeImage(string imgBase64, int width, int height, bool cropToSquare, string format)
    {
        return await JsModule.InvokeAsync<string>("resizedataURL", imgBase64, width, height, cropToSquare, format);
    }
}
