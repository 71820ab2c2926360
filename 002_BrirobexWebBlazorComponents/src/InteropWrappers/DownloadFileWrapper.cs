/*
 * Triggers browser downloads through a JavaScript module, either from a URL or from base64
 * content. Byte arrays and images are converted to base64 and routed through the string overload
 * of DownloadAs.
 */
using Microsoft.JSInterop;
using MudBlazor;
using Portable.Dtos;
using Portable.Dtos.Images;
using Brirobex.WebBlazor.Components.Extensions;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

/// <inheritdoc />
public class DownloadFileWrapper : AbstractInteropWrapper
{
    /// <summary>
    /// The constructor is private, so this factory is the only way to get an instance, and the
    /// instance it returns already has its module imported.
    /// </summary>
    public static async Task<DownloadFileWrapper> CreateInstance(IJSRuntime js)
    {
        var instance = new DownloadFileWrapper(js);
        await instance.Init();

        return instance;
    }
    
    private DownloadFileWrapper(IJSRuntime js) : base(js, "downloadFile")
    {}

    public async Task DownloadFromUrl(string filename, string url)
    {
        await JsModule.InvokeVoidAsync("downloadFromUrl", filename, url);
    }

    public async Task DownloadAs(string filename, string base64Data)
    {
        await JsModule.InvokeAsync<object>("saveAsFile", filename, base64Data);
    }

    public async Task DownloadAs(string filename, byte[] data)
    {
        await DownloadAs(filename, Convert.ToBase64String(data));
    }

    public async Task DownloadImageAs(string filename, ImageDto image)
    {
        await DownloadAs(filename, await image.Uri.ToBase64Str());
    }
}
