/*
 * Passes two element ids to the setMaxHeight function of its JavaScript module and awaits the
 * call. The object reference the call returns is not kept.
 */
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class SetMaxHeightWrapper : AbstractInteropWrapper
{
    private IJSObjectReference _mapInstance;

    public SetMaxHeightWrapper(IJSRuntime js) : base(js, "setMaxHeight", "js", false)
    {
    }
    
    public async Task SetMaxHeight(string elementId1, string elementId2)
    {
        await JsModule.InvokeAsync<IJSObjectReference>("setMaxHeight", elementId1, elementId2);
    }
}
