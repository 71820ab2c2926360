using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Brirobex.WebBlazor.Components.InteropWrappers
{
    public static class JavaScriptMethods
    {
        /// <summary>
        /// Allows client-side navigation to the cached previous version of the page. This is aimed at page-
        /// edit processes in which 'Cancel' should return to the precedeing page.
        /// </summary>
        public static async Task GoBack(IJSRuntime js)
        {
            // Always one step back, to the page before the edit.
            await GoBackBy(js, 1);
        }

        /// <summary>
        /// Allows client-side navigation to some number of pages 'back' in the session history
        /// </summary>
        /// <param name="numPages">The number of pages to navigate 'back'</param>
        public static async Task GoBackBy(IJSRuntime js, int numPages)
        {
            // history.go takes a signed offset, so the count is negated: 2 pages back becomes
            // history.go(-2). Zero reloads the current page.
            await js.InvokeVoidAsync("history.go", -1 * numPages);
        }

    }
}
