/*
 * Passes an element id to the setResponsivePageHeight function of its JavaScript module and awaits
 * it. The wrapper keeps no state of its own between calls.
 */
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class SetResponsivePageHeightWrapper : AbstractInteropWrapper
    {
        public SetResponsivePageHeightWrapper(IJSRuntime js) : base(js, "setResponsivePageHeight", "js", false)
        {
        }

        public async Task SetResponsivePageHeight(string elementId)
        {
            await JsModule.InvokeVoidAsync("setResponsivePageHeight", elementId);
        }
    }
}
