/*
 * Passes the title text to the setPageTitle function of its JavaScript module and awaits the call.
 */
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class SetPageTitleWrapper : AbstractInteropWrapper
{
    public SetPageTitleWrapper(IJSRuntime js) : base(js, "setPageTitle", "js", false)
    {
    }
    
    public async Task SetTitle(string title)
    {
        await JsModule.InvokeVoidAsync("setPageTitle", title);
    }
}
