/*
 * Imports an externally hosted script, given by its full name, and asks it to refresh the chat
 * widget after Init.
 */
using Microsoft.JSInterop;

namespace Brirobex.WebBlazor.Components.InteropWrappers;

public class ChatBotWrapper : AbstractInteropWrapper
{
    public ChatBotWrapper(IJSRuntime js, string hubSpotScript) : base(js, hubSpotScript, isExternalFile: true)
    {
    }

    public async Task RefreshChatWidget()
    {
        await JsModule.InvokeVoidAsync("RefreshChatWidget");
    }
}
