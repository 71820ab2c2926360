/*
 * Asks a JavaScript module for the device type and returns its string result unchanged; call Init
 * first.
 */
using Microsoft.JSInterop;
using static MudBlazor.CategoryTypes;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class GetDeviceTypeWrapper : AbstractInteropWrapper
{
    public GetDeviceTypeWrapper(IJSRuntime js) : base(js, "getDeviceType")
    {
    }

    public async Task<string> GetDeviceType()
    {
        return await JsModule.InvokeAsync<string>("getDeviceType");
    }
}
