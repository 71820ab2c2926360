/*
 * Passes an element id to the submitForm function of its JavaScript module and awaits the call.
 */
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class SubmitFormWrapper : AbstractInteropWrapper
{
    public SubmitFormWrapper(IJSRuntime js) : base(js, "submitForm", "js", false)
    {
    }

    public async Task SubmitForm(string elementId)
    {
        await JsModule.InvokeVoidAsync("submitForm", elementId);
    }
}
