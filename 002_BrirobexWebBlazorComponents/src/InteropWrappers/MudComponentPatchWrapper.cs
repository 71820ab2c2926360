/*
 * Sets an inputmode value on elements found by parent id and class name through a JS module. Any
 * failure becomes a logged warning and a false result instead of an exception.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using Serilog;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public class MudComponentPatchWrapper : AbstractInteropWrapper
    {
        public MudComponentPatchWrapper(IJSRuntime js) : base(js, "mudComponentPatch")
        {
        }


        public async Task<bool> SetInputMode(string elementParentId, string elementClassName, string inputMode)
        {
            try
            {
                await JsModule.InvokeVoidAsync("setInputMode", elementParentId, elementClassName, inputMode);
                // True means only that the JS call returned without error.
                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Warning("Error in JSInterop 'MudComponentPatchWrapper. " + ex);
                return false;
            }
        }
    }
}
