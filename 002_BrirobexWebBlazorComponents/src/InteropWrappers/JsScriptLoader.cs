using Microsoft.JSInterop;
using Brirobex.WebBlazor.Components.InteropWrappers;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public static class JsScriptLoader
    {
        /// <summary>
        /// Dynamically load scripts referenced in the js "loadScript" map.
        /// </summary>
        /// <param name="scriptName">The short-hand name for the script.</param>
        public static async Task LoadScript(this IJSRuntime jsRuntime, string scriptName)
        {
            // Invokes a global function, so the page must already define "loadScript" before this
            // runs.
            await jsRuntime.InvokeVoidAsync("loadScript", scriptName);
        }
    }
}
