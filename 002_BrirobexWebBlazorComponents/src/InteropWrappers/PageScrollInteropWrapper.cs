/*
 * Forwards scroll and focus requests to the pageScroll JavaScript module. Scrolling an element to
 * its bottom, top or centre and focusing an element are each addressed by element id, while
 * UnFocus takes no id.
 */
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class PageScrollInteropWrapper : AbstractInteropWrapper
{
    public PageScrollInteropWrapper(IJSRuntime js) : base(js, "pageScroll", "js", false)
    {
    }

    public async Task ScrollToBottom(string elementId)
    {
        await JsModule.InvokeVoidAsync("scrollToBottom", elementId);
    }

    public async Task ScrollToTop(string elementId)
    {
        await JsModule.InvokeVoidAsync("scrollToTop", elementId);
    }

    public async Task ScrollToCenter(string elementId)
    {
        await JsModule.InvokeVoidAsync("scrollToCenter", elementId);
    }

    public async Task FocusElement(string elementId)
    {
        await JsModule.InvokeVoidAsync("focusElement", elementId);
    }

    public async Task UnFocus()
    {
        await JsModule.InvokeVoidAsync("unFocus");
    }
}
