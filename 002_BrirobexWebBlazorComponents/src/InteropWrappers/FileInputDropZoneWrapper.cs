/*
 * Wires a drop zone element to a file input element through JavaScript. CreateInstance returns an
 * initialized wrapper. The element references passed to InitializeFileDropZone are only set after
 * the component has rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class FileInputDropZoneWrapper : AbstractInteropWrapper
{
    public FileInputDropZoneWrapper(IJSRuntime js) : base(js, "fileInputDropZone")
    {
    }

    public static async Task<FileInputDropZoneWrapper> CreateInstance(IJSRuntime js)
    {
        var instance = new FileInputDropZoneWrapper(js);
        await instance.Init();
        return instance;
    }

    public async Task InitializeFileDropZone(ElementReference dropZoneElement, ElementReference fileInputElement)
    {
       await JsModule.InvokeVoidAsync("initializeFileDropZone", dropZoneElement, fileInputElement);
    }
}
