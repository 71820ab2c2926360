/*
 * Imports the blurElement module and calls its blurElement function with a CSS class name; call
 * Init first.
 */
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class BlurElementWrapper : AbstractInteropWrapper
{
    public BlurElementWrapper(IJSRuntime js) : base(js, "blurElement")
    {
    }

    public async Task BlurElementByClassName(string className)
    {
        await JsModule.InvokeVoidAsync("blurElement", className);
    }
}
