// Stands in for the NuGet package Blazor.Cropper (not served here): the image cropper component.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazor.Cropper;

/// <summary>
/// Shows the chosen image and hands it back whole from GetCropedResult: nothing is cut off. The
/// size, ratio and GIF parameters are taken and not used.
/// </summary>
public class Cropper : ComponentBase
{
    private const long MaxFileSize = 20971520;

    private IBrowserFile _loadedFile;
    private Task<byte[]> _loading;
    private string _previewUri;

    [Parameter]
    public IBrowserFile ImageFile { get; set; }

    [Parameter]
    public int MaxCropedHeight { get; set; }

    [Parameter]
    public int MaxCropedWidth { get; set; }

    [Parameter]
    public double AspectRatio { get; set; }

    [Parameter]
    public bool RequireAspectRatio { get; set; }

    [Parameter]
    public int CropperHeight { get; set; }

    [Parameter]
    public int InitCropHeight { get; set; }

    [Parameter]
    public int InitCropWidth { get; set; }

    [Parameter]
    public bool AnimeGifEnable { get; set; }

    /// <summary>
    /// The chosen image as it was read, with its type.
    /// </summary>
    public async Task<CropResult> GetCropedResult()
    {
        var bytes = await _loading;
        var format = new CropImageFormat(_loadedFile.ContentType, Path.GetExtension(_loadedFile.Name).TrimStart('.'));
        return new CropResult(bytes, format);
    }

    protected override async Task OnParametersSetAsync()
    {
        if (ImageFile == null || ImageFile == _loadedFile)
        {
            return;
        }

        _loadedFile = ImageFile;
        _previewUri = null;
        _loading = ReadAsync(ImageFile);
        var bytes = await _loading;
        _previewUri = "data:" + ImageFile.ContentType + ";base64," + Convert.ToBase64String(bytes);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_previewUri == null)
        {
            return;
        }

        builder.OpenElement(0, "img");
        builder.AddAttribute(1, "class", "cropper-stand-in");
        builder.AddAttribute(2, "src", _previewUri);
        builder.AddAttribute(3, "style", $"max-width: 100%; max-height: {CropperHeight}px;");
        builder.AddAttribute(4, "alt", _loadedFile.Name);
        builder.CloseElement();
    }

    private static async Task<byte[]> ReadAsync(IBrowserFile file)
    {
        using var stream = file.OpenReadStream(MaxFileSize);
        using var memory = new MemoryStream();
        await stream.CopyToAsync(memory);
        return memory.ToArray();
    }
}
